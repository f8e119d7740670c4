/*
 * Cancel on the login screen: moves the login screen out and brings the title screen back, both in
 * the backward direction.
 */
using UnityEngine;

public class GUI_Login_BtnCancel : PSBase_Button
{	
	protected override void PSOnButtonPressed()
	{
		GUI_TitleScreenController.Instance.HideScreenBackward(GUI_TitleScreenController.Instance.LoginScreenParent);
		GUI_TitleScreenController.Instance.ShowScreenBackward(GUI_TitleScreenController.Instance.TitleScreenParent);
	}
}
