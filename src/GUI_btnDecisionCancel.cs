/*
 * Handles No on the shared decision popup. After a finished game (Rematch state) it shows the wait
 * indicator, then after 0.3 seconds clears the network state and loads the title screen; otherwise
 * it just closes the popup and play continues.
 */
using UnityEngine;
using System.Collections;

public class GUI_btnDecisionCancel : PSBase_Button {

	protected override void PSOnButtonPressed() {

		StartCoroutine(HandleButton());
		
	}
	
	private IEnumerator HandleButton() {
		
		//Rematch No, back to lobby
		if(GameState.Instance.Current == GameStateTypes.Rematch){
			GUI_TitleScreenController.Instance.HideScreenForward(GUI_TitleScreenController.Instance.DecisionBoxParent);
			GUI_TitleScreenController.Instance.ShowScreenForward(GUI_TitleScreenController.Instance.WaitIndicatorParent);
			GUI_TitleScreenController.Instance.WaitIndicatorStart();

			yield return new WaitForSeconds(0.3f);

			CurrentNetworkGameState.Clear();

			SceneManager.LoadTitle(true);
		}
		
		//Decided to stay in the game
		else {
			GUI_TitleScreenController.Instance.HideScreenBackward(GUI_TitleScreenController.Instance.DecisionBoxParent);
			yield return new WaitForSeconds(0.3f);
		}
		
	}
	
}
