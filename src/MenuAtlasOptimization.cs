/*
 * At startup, assigns either the full-resolution or the low-resolution menu, worlds and shop
 * atlases as replacements for the three reference atlases, chosen by screen width.
 */
using UnityEngine;



public class MenuAtlasOptimization : MonoBehaviour {
	

	public UIAtlas MenuAtlasReference;
	public UIAtlas MenuAtlas;
	public UIAtlas LowMenuAtlas;

	public UIAtlas ShopAtlasReference;
	public UIAtlas ShopAtlas;
	public UIAtlas LowShopAtlas;

	public UIAtlas WorldsAtlasReference;
	public UIAtlas WorldsAtlas;
	public UIAtlas LowWorldsAtlas;




	// Use this for initialization
	void Start () {	
	
		// HD here means Screen.width above 960, so a width of exactly 960 gets the low set.
		if(ScreenSize.isHD())
		{
			MenuAtlasReference.replacement = MenuAtlas;
			WorldsAtlasReference.replacement = WorldsAtlas;
			ShopAtlasReference.replacement = ShopAtlas;
		}
		else{		    		
			MenuAtlasReference.replacement = LowMenuAtlas;
			WorldsAtlasReference.replacement = LowWorldsAtlas;
			ShopAtlasReference.replacement = LowShopAtlas;
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
