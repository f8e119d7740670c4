/*
 * Places an invite popup under the title screen and slides its inner panel with iTween. Start
 * reparents the popup and picks one of two fixed layouts by screen size. ShowInvite and HideInvite
 * tween the child's local y to 0 or 20, guarded by IsVisible so repeated calls do nothing.
 */
using UnityEngine;

public class GUI_TitleInvitePopController : MonoBehaviour {
	public GameObject InvitePopParent;
	public GameObject InvitePopChild;
	public Transform TitleParent;

	private bool IsVisible;
	public static GUI_TitleInvitePopController Instance;


	private void Awake()
	{
		Instance = GameObject.Find("/GlobalScripts").GetComponent<GUI_TitleInvitePopController>();
	}
	void Start () 
	{
		// The child starts at y 7, which neither ShowInvite nor HideInvite uses; IsVisible starts
		// false, so an early HideInvite does nothing.
		InvitePopChild.transform.localPosition = new Vector3(0f,7f,0f);

		// Assigning transform.parent keeps the world pose, so the popup is put under TitleParent
		// first and its local position and scale are then measured from TitleParent.
		InvitePopParent.transform.parent = TitleParent;

		if(isHD())
		{
			InvitePopParent.transform.localPosition = new Vector3(-6.173729f,6.684497f,2.137278f);
			InvitePopParent.transform.localScale = new Vector3(0.4915857f,0.4915857f,0.4915857f);
		}
		else
		{
			InvitePopParent.transform.localPosition = new Vector3(-3.731026f,3.916535f,3.305828f);
			InvitePopParent.transform.localScale = new Vector3(0.4159259f,0.4159259f,0.4159259f);
		}
	}

	public void ShowInvite()
	{
		if(!IsVisible)
		{
			iTween.MoveTo(InvitePopChild,iTween.Hash("islocal",true,"time",0.2f,"y",0f));
			IsVisible = true;
		}
	}

	public void HideInvite()
	{
		if(IsVisible)
		{
			iTween.MoveTo(InvitePopChild,iTween.Hash("islocal",true,"time",0.2f,"y",20f));
			IsVisible = false;
		}
	}

	/// <summary>
	/// Non-HD only when both sides are small: 960x640 is not HD, while 1024x600 is.
	/// </summary>
	private bool isHD()
	{
		if (Screen.width < 1024 && Screen.height < 768)
		{
			return false;
		}
		return true;
	}
}
