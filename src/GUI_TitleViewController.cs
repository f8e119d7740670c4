/*
 * Adapts the title-screen layout for screens that are not HD. Awake publishes the component found
 * on /GlobalScripts as Instance. Start, when EnableResize is on and isHD is false, narrows the
 * main camera's field of view and writes fixed positions and scales onto the title elements;
 * otherwise the scene layout stays as placed.
 */
using UnityEngine;

public class GUI_TitleViewController : MonoBehaviour 
{
	public static GUI_TitleViewController Instance;

	public bool EnableResize;
	public Transform TitleScreenLogo;
	public Transform TitleScreenWelcomeParent;
	public Transform TitleScreenMainNavBG;
	public Transform TitleScreenPlayBtn;
	public Transform TitleScreenSubMenu;
	public Transform TitleScreenSubMenuBG;
	public Transform TitleScreenCopyright;
	public Transform TitleScreenAchievementParent;
	public Transform LogoutBtn;
	public Transform AchievementWindow;

	private void Awake()
	{
		Instance = GameObject.Find("/GlobalScripts").GetComponent<GUI_TitleViewController>();
	}

	void Start () 
	{
		// Both must hold: a 960x640 screen with EnableResize on gets the smaller layout, while
		// 1024x768, or the flag off, changes nothing.
		if(!isHD() && EnableResize)
		{
			Camera.main.fieldOfView = 33.95454f;
			TitleScreenLogo.localScale = new Vector3(0.4725826f,0.4725826f,0.4725826f);
			TitleScreenLogo.localPosition = new Vector3(0.000002104416f,1.503296f,-0.7160626f);
			TitleScreenWelcomeParent.localScale = new Vector3(0.55f,0.55f,0.55f);
			// Keeps the current x and z and replaces only y.
			TitleScreenWelcomeParent.localPosition = new Vector3(TitleScreenWelcomeParent.localPosition.x,-0.3456469f,TitleScreenWelcomeParent.localPosition.z);
			TitleScreenMainNavBG.localPosition = new Vector3(TitleScreenMainNavBG.localPosition.x,-2.948825f,TitleScreenMainNavBG.localPosition.z);
			TitleScreenMainNavBG.localScale = new Vector3(0.7034972f,0.7034972f,0.7034972f);
			TitleScreenPlayBtn.localPosition = new Vector3(0f,-2.553772f,-1.414706f);
			TitleScreenSubMenu.localPosition = new Vector3(-0.8887668f,0.6124032f,-0.0000004803550f);
			TitleScreenSubMenuBG.localPosition = new Vector3(-0.01073728f,-4.543505f,1.141594f);
			TitleScreenCopyright.localPosition = new Vector3(0.0000003878422f,-8.118351f,7.903988f);
			TitleScreenCopyright.localScale = new Vector3(0.5810975f,0.5810975f,0.5810975f);
			TitleScreenAchievementParent.localPosition = new Vector3(6.592529f,-1.010439f,-0.0000006704886f);
			TitleScreenAchievementParent.localScale = new Vector3(0.6039379f,0.6039379f,0.6039379f);
			AchievementWindow.localScale = new Vector3(0.5f,0.5f,0.5f);

			LogoutBtn.localPosition = new Vector3(112.3148f,0.5589585f,7f);
		}
	}

	public bool isHD()
	{
		if (Screen.width < 1024 && Screen.height < 768)
		{
			return false;
		}
		return true;
	}

	public bool isRetina()
	{
		// Only width is checked: 960x640 counts as retina, while any other width, such as 1136,
		// does not.
		if (Screen.width == 960)
		{
			return true;
		}
		return false;
	}


}
