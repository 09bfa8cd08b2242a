/*
 * Static helpers read the screen dimensions to give a width, an HD flag and a coded aspect ratio
 * for camera and atlas setup.
 */
using UnityEngine;

public class ScreenSize : MonoBehaviour {

	public static int CalculateScreenSize ()
	{

		int screenWidth = Screen.width;
		bool isHD = true;
			if(isHD == false)
			{
				screenWidth = Screen.width*2;
			}


		return screenWidth;

	}

	public static bool isHD ()
	{
		if(Screen.width > 960)
		{
			return true;
		}
		else{
			return false;
		}

	}

	public static int CalculateAspectRatio ()
	{
		
		int screenWidth = Screen.width;
		int screenHeight = Screen.height;
		
		int screenRatio = 0  ;
		
		// The ratio is rounded to two decimals before the exact matches below; for example,
		// 1920x1080 gives 1.7777, which rounds to 1.78 and code 17.
		float ratio = Mathf.Round(((float)screenWidth/(float)screenHeight)*100)/100;
		
		
		if(ratio == 1.33f)
		{
			screenRatio  = 13 ;
		}
		
		if(ratio == 1.5f)
		{
			
			screenRatio  = 15 ;
		}
		if(ratio == 1.67f)
		{
			screenRatio = 16; 
		}
		if( ratio == 1.6f)
		{
			screenRatio = 16 ;
		}
		
		if(ratio == 1.66f)
		{
			screenRatio = 16 ;
		}
		
		if(ratio == 1.77f)
		{
			screenRatio = 17 ;
		}
		if(ratio == 1.78f)
		{
			screenRatio = 17 ;
		}

		// Unlisted ratios, such as 1.25 for 1280x1024, return 0.
		return screenRatio ;
	}



	
}
