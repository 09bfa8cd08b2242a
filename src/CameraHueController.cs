using UnityEngine;

public class CameraHueController : MonoBehaviour {

	/// <summary>
	/// Static, so the last instance to start overwrites it; null before any Start runs.
	/// </summary>
	public static CC_HueJoe hue;
	
	// Use this for initialization
	void Start () {
		
		hue = this.gameObject.GetComponent<CC_HueJoe> ();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public static void UpdateCameraHue(int levelId) {

	}
}
