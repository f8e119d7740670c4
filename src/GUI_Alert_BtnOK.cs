/*
 * OK button of the alert box: hides the alert and, when a screen was recorded as lying under it,
 * shows that screen again.
 */
using UnityEngine;

public class GUI_Alert_BtnOK : PSBase_Button {
	protected override void PSOnButtonPressed() {
		GUI_TitleScreenController.Instance.HideScreenBackward(GUI_TitleScreenController.Instance.AlertboxParent);
		if (GUI_TitleScreenController.Instance.PreviousScreenForegroundForAlertWindow != null) {
			GUI_TitleScreenController.Instance.ShowScreenBackward (GUI_TitleScreenController.Instance.PreviousScreenForegroundForAlertWindow);
		}
	}
}
