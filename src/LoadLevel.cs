using UnityEngine;

public class LoadLevel : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Frees assets from the previous scene before GameScene loads in the background.
		Resources.UnloadUnusedAssets();
		Application.LoadLevelAsync ("GameScene");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
