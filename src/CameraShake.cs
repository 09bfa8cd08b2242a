using UnityEngine;

public class CameraShake : MonoBehaviour {

	public bool shakeNow;
	public float duration = 0.3f;
	public float amount = 0.1f;
	private float shakeTime;
	private Vector3 restPosition;

	/// <summary>
	/// While shakeNow is set the object jumps round its resting place; after duration it goes back
	/// and shakeNow is cleared.
	/// </summary>
	void Update () {
		if(!shakeNow)
			return;
		if(shakeTime == 0)
			restPosition = transform.localPosition;
		shakeTime += Time.deltaTime;
		if(shakeTime < duration){
			transform.localPosition = restPosition + new Vector3(Random.Range(-amount, amount), Random.Range(-amount, amount), 0);
		}
		else{
			transform.localPosition = restPosition;
			shakeTime = 0;
			shakeNow = false;
		}
	}
}
