/*
 * Checks the device orientation every 0.1 s and turns the screen to landscape left whenever the
 * device is held that way. It turns the screen to landscape right only when isHD holds, and it
 * ignores every other device orientation.
 */
using UnityEngine;
using System.Collections;

public class GUI_ViewOrientation : MonoBehaviour
{
	void Start()
	{
		StartCoroutine(CheckOrientation(0.1f));
	}
	
	IEnumerator CheckOrientation(float waitInterval)
	{
		while(true)
		{
			yield return new WaitForSeconds(waitInterval);

			switch (Input.deviceOrientation) 
			{
				case DeviceOrientation.LandscapeLeft:
					if(Screen.orientation != ScreenOrientation.LandscapeLeft)
					{
						Screen.orientation = ScreenOrientation.LandscapeLeft;	
					}
					break;
				case DeviceOrientation.LandscapeRight:
					if(Screen.orientation != ScreenOrientation.LandscapeRight)
					{
						if (isHD())
						{
							Screen.orientation = ScreenOrientation.LandscapeRight;	
						}
					}
					break;
			}
		}
	}
	
	public bool isHD()
	{
		// False only when both sides are small: 800x600 gives false, while 1024x600 gives true
		// because its width is not below 1024.
		if (Screen.width < 1024 && Screen.height < 768)
		{
			return false;
		}
		else
		{
			return true;
		}
	}
}
