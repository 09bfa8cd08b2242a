/*
 * Makes a block blink out and back in a loop: after half of onTime seconds its sprite fades to
 * clear, then its collider stays off for half of offTime seconds before both return at once.
 */
using UnityEngine;
using System.Collections;

public class AlphaBlock : BlockInfo {

	public GameObject child;
	public int onTime = 2;
	public int offTime = 2;

	protected override void Start () {
		child = transform.FindChild("Transperant").GetChild(0).gameObject;

		StartCoroutine("switchState");

		base.Start();
	}
	
	void Update () {
	
	}

	IEnumerator switchState()
	{
		while(true)
		{
			yield return new WaitForSeconds(onTime/2f);
			// Steps of 0.01 alpha about every 0.01 s take roughly 100 steps, near one second,
			// though each wait lasts at least one frame.
			while(child.GetComponent<UISprite>().alpha > 0)
			{
				child.GetComponent<UISprite>().alpha -= .01f;
				yield return new WaitForSeconds(.01f);
				
			}
			child.GetComponent<UISprite>().alpha = 0;
			GetComponent<BoxCollider>().enabled = false;
			yield return new WaitForSeconds(offTime/2f);
			
			
			GetComponent<BoxCollider>().enabled = true;
			child.GetComponent<UISprite>().alpha = 1;
		}
	}
}
