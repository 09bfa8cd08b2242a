/*
 * Animates the attached UILabel as "Loading" followed by zero to three dots, stepping every half
 * second in an endless coroutine that Unity stops when the object is disabled or destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadingDots : MonoBehaviour {

	private UILabel label;

	// Use this for initialization
	void Start () 
    {
        // Needs a UILabel on the same object; the coroutine is started by name, so
        // StopCoroutine("updateDots") can end it.
        label = gameObject.GetComponent<UILabel>();
        StartCoroutine("updateDots");
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

	IEnumerator updateDots() 
	{
		while(true)
		{
			label.text="Loading";
			yield return new WaitForSeconds(.5f);
			label.text="Loading.";
			yield return new WaitForSeconds(.5f);
			label.text="Loading..";
			yield return new WaitForSeconds(.5f);
			label.text="Loading...";
			yield return new WaitForSeconds(.5f);
			label.text="Loading";
		}
	}
}
