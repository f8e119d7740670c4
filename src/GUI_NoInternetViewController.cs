/*
 * Enlarges the Window and narrows the main camera's field of view at start on screens below HD
 * size when resizing is enabled.
 */
using UnityEngine;

public class GUI_NoInternetViewController : MonoBehaviour {

	public static GUI_NoInternetViewController Instance;



	public bool EnableResize;
	
	
	public Transform Window;
	
	// Use this for initialization
	
	void Awake()
	{
		// Instance is the component on /GlobalScripts, which may not be this object.
		Instance = GameObject.Find ("/GlobalScripts").GetComponent<GUI_NoInternetViewController> ();
	}
	void Start () {

		if (!isHD() && EnableResize) {
			Camera.main.fieldOfView = 33.95454f;		
			Window.localScale = new Vector3 (1.2f, 1.2f, 1.2f);
			
		}
	}
	public bool isHD()
	{	
		// Both dimensions must fall short, so 1024x600 still counts as HD.
		if (Screen.width < 1024 && Screen.height < 768) { 
			return false;
		}
		return true;
		
	}
	public bool isRetina()
	{
		if (Screen.width == 960) {
			return true;
		} else {
			return false;
		}
	}
}
