/*
 * When pressed in the Unity editor, swaps the title screen for an alert box asking the user to
 * sign in; outside the editor the coroutine ends at once with no visible effect.
 */
using UnityEngine;
using System.Collections;

public class GUI_Title_BtnLeaderboard : PSBase_Button {
    protected override void PSOnButtonPressed() {
        StartCoroutine(HandleButton());
    }
	
    private IEnumerator HandleButton() {
        if (Application.isEditor) {
            // The title is hidden with the alert-box variant of the transition before the alert
            // text is set and the box is shown.
            GUI_TitleScreenController.Instance.HideScreenForwardForAlertBox(GUI_TitleScreenController.Instance.TitleScreenParent);
            GUI_TitleScreenController.Instance.AlertTitle.text = "Game Center";
            GUI_TitleScreenController.Instance.AlertMsg.text = "You must be signed into\n Game Center.";
            GUI_TitleScreenController.Instance.ShowScreenForward(GUI_TitleScreenController.Instance.AlertboxParent);
            yield return new WaitForSeconds(0.3f);
        }
    }
}
