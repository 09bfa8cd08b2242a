using UnityEngine;
using System.Collections;

public class FadeAudio : MonoBehaviour {

	public static FadeAudio instance = null;

	public void Fader(float timer, int FadeType, AudioSource a) {

		StartCoroutine(FadeRoutine (timer,FadeType,a));
	}

	public IEnumerator FadeRoutine(float timer, int fadeType, AudioSource a){

		// Use the Fade Enum to select either FadeIn or FadeOut
		float start = fadeType == (int)Fade.In ? 0f : 0.5f ;
		float end = fadeType == (int)Fade.In ? 0.5f : 0f ;
		
		
		float i = 0.0f;
		// Timer 2 gives step 0.5, so i passes 1 after about two seconds.
		float step = 1.0f/timer;
		while (i <= 1.0f){
			i += step * Time.deltaTime;
			a.volume = Mathf.Lerp(start, end, i);
		    yield return new WaitForSeconds(step * Time.deltaTime);
		}
	}
	// Use this for initialization
	void Start () {
		instance = this;
	}

	// Fade Enum
	enum Fade {
		In,
		Out
	}
}
