/*
 * Turns a launcher block toward one of four directions and fires spike bullets from its "Launcher"
 * child in a loop. shootSpike plays the launch tweens and waits 1.5 s. It then detonates any spike
 * still alive and spawns a new one, and it sets the velocity components and arrowForce.
 * AddArrowForce runs for the block's whole life and keeps writing that velocity to the current
 * spike while arrowForce is set. explode is the one place in the code shown that starts another
 * shootSpike.
 */
using UnityEngine;
using System.Collections;

public class SpikesThrower : BlockInfo {

	public enum ThrowerRotaion { Up, Down, Left, Right };
	public ThrowerRotaion throwerRotation;
	public GameObject child;
	private GameObject spike;
	public bool arrowForce;
	private int arrowx;
	private int arrowy;
	
	protected override void Start () 
	{
		child = transform.FindChild("Launcher").gameObject;
		switch (throwerRotation) 
			{
				// The angles are Left 0°, Up 90°, Right 180° and Down 270° around z.
				case ThrowerRotaion.Up: transform.localRotation = Quaternion.Euler(0f, 0f, 90f); break;
				case ThrowerRotaion.Down: transform.localRotation = Quaternion.Euler(0f, 0f, 270f); break;
				case ThrowerRotaion.Left: transform.localRotation = Quaternion.Euler(0f, 0f, 0f); break;
				case ThrowerRotaion.Right: transform.localRotation = Quaternion.Euler(0f, 0f, 180f); break;
				default: break;
			}
		StartCoroutine("shootSpike");
		StartCoroutine("AddArrowForce");
		base.Start ();
	}
	
	/// <summary>
	/// Any collider named "Devy" within 1.5 units of the spike is bombed. The spike is then
	/// destroyed and a new firing cycle starts. spike must be non-null here.
	/// </summary>
	public void explode()
	{
		Collider[] hitColliders = Physics.OverlapSphere(spike.transform.position, 1.5f);
 		foreach(Collider a in hitColliders)
		{
			if(a.gameObject.name == "Devy")
			{
				a.gameObject.GetComponent<DevilCharacterController>().bombed();
			}
		}
		Destroy(spike);
		StartCoroutine("shootSpike");
	}
	
	private IEnumerator shootSpike()
	{
		child.transform.FindChild("block46").GetComponent<TweenRotation>().enabled = true;
		child.transform.FindChild("block46").GetComponent<TweenScale>().enabled = true;
		yield return new WaitForSeconds(1.5f);
		// Cleared before the old spike is replaced, so AddArrowForce does not drive a spike that
		// is being swapped.
		arrowForce = false;
		if(spike != null)
		{
			explode();
		}
		spike = Instantiate(Resources.Load("SpikeBullet")) as GameObject;
		spike.transform.position = child.transform.position;
		spike.transform.parent = child.transform.parent;
		spike.GetComponent<BulletCollision>().thrower = this;
		// With force 4, Down gives velocity (0, -4, 0) and Left gives (4, 0, 0).
		int force = 4;
		switch (throwerRotation) 
			{
				case ThrowerRotaion.Up: arrowx = 0; arrowy = force; arrowForce = true; break;
				case ThrowerRotaion.Down: arrowx = 0; arrowy = -force; arrowForce = true; break;
				case ThrowerRotaion.Left: arrowx = force; arrowy = 0; arrowForce = true; break;
				case ThrowerRotaion.Right: arrowx = -force; arrowy = 0; arrowForce = true; break;
			}
		transform.FindChild("Sound").audio.spread = 180.0f;
		if(GameManager.instance.GetAudioSettings())
			transform.FindChild("Sound").audio.Play();
		// The tweens are reset so the next cycle plays them again from the start.
		child.transform.FindChild("block46").GetComponent<TweenRotation>().Reset();
		child.transform.FindChild("block46").GetComponent<TweenScale>().Reset();
		StopCoroutine("shootSpike");
	}

	private IEnumerator AddArrowForce()
	{
		while(true)
		{
			if(arrowForce)
			{
				if(spike != null)
					spike.rigidbody.velocity = new Vector3(arrowx, arrowy, 0);
			}
			yield return new WaitForSeconds(0.01f);
		}
	}
	// Update is called once per frame
	void Update () 
	{
	}
}
