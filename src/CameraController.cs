/*
 * Sets the orthographic camera size at startup from the aspect-ratio code returned by
 * ScreenSize.CalculateAspectRatio; wider codes get smaller sizes.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
	
	// Use this for initialization
	void Start () {

		// Any other code, including 0 for unmatched ratios, leaves the camera's existing size
		// unchanged.
		if(ScreenSize.CalculateAspectRatio() == 13)
		{
			this.camera.orthographicSize = 7.4999995f;
		}
		else if(ScreenSize.CalculateAspectRatio() == 15)
		{
			this.camera.orthographicSize = 6.6666665f;
		}
		else if(ScreenSize.CalculateAspectRatio() == 16)
		{
			this.camera.orthographicSize = 6.2499995f;
		}
		else if(ScreenSize.CalculateAspectRatio() == 17)
		{
			this.camera.orthographicSize = 5.625f;
		}

		
	}
	
	// Update is called once per frame
	void Update () {
	
		
	}

	
}
