/*
 * Cancel on the user name screen: moves it out and brings the login screen back, both in the
 * backward direction.
 */
using UnityEngine;

public class GUI_Username_BtnCancel : PSBase_Button
{	
	protected override void PSOnButtonPressed()
	{
        GUI_TitleScreenController.Instance.HideScreenBackward(GUI_TitleScreenController.Instance.ChooseUserNameParent);
        GUI_TitleScreenController.Instance.ShowScreenBackward(GUI_TitleScreenController.Instance.LoginScreenParent);
	}
}
