/*
 * On start it loads the blades clip from Resources, copies it, registers and plays it on the
 * MovingBomb child's first child, then runs the base setup.
 */
using UnityEngine;

public class BladesBlock : BlockInfo {

	public GameObject child;
	
	protected override void Start () {

		child = transform.FindChild("MovingBomb").GetChild(0).gameObject;


		AnimationClip clip = (AnimationClip)Instantiate(Resources.Load("blades"));
		clip.name = "blades";

		child.animation.clip = clip;
		child.animation.AddClip(clip, "blades");
		child.animation.Play();

		base.Start();
	}
	
	void Update () {
	
	}
}
