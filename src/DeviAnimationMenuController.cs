using UnityEngine;

public class DeviAnimationMenuController : MonoBehaviour {

	public bool canAnimate;

	// The idle clip runs whenever animating is allowed and no other clip is playing, and stops
	// as soon as it is not allowed (it is then the only clip playing, Play stops the others).
	void Update () {
		if(canAnimate){
			if(!animation.isPlaying)
				animation.Play("Menu_DeviIdle");
		}
		else if(animation.IsPlaying("Menu_DeviIdle")){
			animation.Stop();
		}
	}
}
