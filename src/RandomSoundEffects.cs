/*
 * Start launches a never-ending coroutine that plays a random clip from sounds at random intervals
 * when GameManager reports audio enabled.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class RandomSoundEffects : MonoBehaviour {

	public List<AudioClip> sounds;
	public int min;
	public int max;

	IEnumerator PlayRandomSound ()
	{
		while (true)
		{
			// The integer Range excludes max, so each wait is a whole number of seconds from min
			// to max minus one.
			yield return new WaitForSeconds(UnityEngine.Random.Range(min,max));
			if(GameManager.instance.GetAudioSettings())
			{
				NGUITools.PlaySound(sounds[UnityEngine.Random.Range(0,sounds.Count)],0.4f,1.0f);
			}

			yield return new WaitForSeconds(UnityEngine.Random.Range(min,max));

		}


	}


	
	// Use this for initialization
	void Start () {

		StartCoroutine(PlayRandomSound());
	
	}

	// Update is called once per frame
	void Update () {
		
	}
}
