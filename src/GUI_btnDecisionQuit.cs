/*
 * Handles Yes on the quit popup. It sends a game-leave message and shows the wait indicator; after
 * 0.3 seconds it marks the local player disconnected and passes the turn on if it was theirs. It
 * then flags an update, clears the network state and returns to the title screen.
 */
using UnityEngine;
using System.Collections;

public class GUI_btnDecisionQuit : PSBase_Button {

	protected override void PSOnButtonPressed() {

		StartCoroutine(HandleButton());
		
	}
	
	private IEnumerator HandleButton() {
		
		CurrentNetworkGameState.SendGameLeave();
					
		//Quit the game so switch from decision to waitIndicator
		GUI_TitleScreenController.Instance.HideScreenForward(GUI_TitleScreenController.Instance.DecisionBoxParent);
		GUI_TitleScreenController.Instance.ShowScreenForward(GUI_TitleScreenController.Instance.WaitIndicatorParent);
		GUI_TitleScreenController.Instance.WaitIndicatorStart();

		yield return new WaitForSeconds(0.3f);

		CurrentNetworkGameState.State.DisconnectedPlayerIds.Add(VALRIVIAAccountSettings.Id);
		
		if (CurrentNetworkGameState.GetCurrentPlayerId() == VALRIVIAAccountSettings.Id) {
			CurrentNetworkGameState.SetNextPlayer();
		}
		
		CurrentNetworkGameState.MarkNeedsToSendUpdate();
		CurrentNetworkGameState.Clear();

		SceneManager.LoadTitle(true);
		
	}
	
	
}
