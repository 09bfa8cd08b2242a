/*
 * At startup, chooses HD or low-resolution block and win-screen atlases and assigns them as
 * replacements for the two reference atlases.
 */
using UnityEngine;

public class BlocksOptimizationGame : MonoBehaviour {

	public UIAtlas BlockAtlasReference;
	public UIAtlas NewBlockAtlas;
	public UIAtlas LowBlockAtlas;

	public UIAtlas WinScreenReference;
	public UIAtlas WinScreenHD;
	public UIAtlas WinScreenLowRes;

	// Use this for initialization
	void Start () {	
	
		// isHD is true only when Screen.width is above 960.
		if(ScreenSize.isHD())
		{
			BlockAtlasReference.replacement = NewBlockAtlas;
			WinScreenReference.replacement = WinScreenHD;
		}
		else{		    		
			BlockAtlasReference.replacement = LowBlockAtlas;
			WinScreenReference.replacement = WinScreenLowRes;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
