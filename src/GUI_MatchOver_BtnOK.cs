/*
 * OK button on the match-over alert: hides the alert and shows the wait indicator, then after 0.3
 * seconds flags a rematch and loads the title scene.
 */
using UnityEngine;
using System.Collections;

public class GUI_MatchOver_BtnOK : PSBase_Button {
	protected override void PSOnButtonPressed() {
		// Runs as a coroutine because of the delay before the scene load.
		StartCoroutine(HandleButton());
	}
	
	IEnumerator HandleButton() {
		GUI_TitleScreenController.Instance.HideScreenBackward(GUI_TitleScreenController.Instance.AlertboxParent);
		GUI_TitleScreenController.Instance.ShowScreenForward(GUI_TitleScreenController.Instance.WaitIndicatorParent);
		GUI_TitleScreenController.Instance.WaitIndicatorStart();
		yield return new WaitForSeconds(0.3f);
		CurrentNetworkGameState.SetRematch();
		SceneManager.LoadTitle(true);
	}
}
