/*
 * Plays one of three star sounds at volume 0.7, with pitch 0.8, 0.9 or 1.0, after logging which
 * one it is.
 */
using UnityEngine;

public class StarAnimationHandler : MonoBehaviour {

	public AudioClip StarSound1;
	public AudioClip StarSound2;
	public AudioClip StarSound3;

	void PlayStarSound1()
	{
		Debug.Log ("Sound1");
		// The sound plays only when GameManager's audio setting returns true.
		if (GameManager.instance.GetAudioSettings()) {
			NGUITools.PlaySound (StarSound1, 0.7f, 0.8f);
		}
	}

	void PlayStarSound2()
	{
		Debug.Log ("Sound2");
		if (GameManager.instance.GetAudioSettings()) {
			NGUITools.PlaySound (StarSound2, 0.7f, 0.9f);
		}
	}

	void PlayStarSound3()
	{
		Debug.Log("Sound3");
		if (GameManager.instance.GetAudioSettings()) {
			NGUITools.PlaySound (StarSound3, 0.7f, 1f);
		}
	}
			
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
