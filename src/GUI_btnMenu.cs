/*
 * Opens the quit confirmation popup with its title and message set; in the Rematch state a press
 * does nothing.
 */
using UnityEngine;
using System.Collections;

public class GUI_btnMenu : PSBase_Button {

	protected override void PSOnButtonPressed() {

		StartCoroutine(HandleButton());
	}
	
	private IEnumerator HandleButton() {
		
		if (GameState.Instance.Current != GameStateTypes.Rematch){ //If game is over, skip quiting decision pop
			
			GUI_TitleScreenController.Instance.DecisionTitle.text = "Quitting";
			GUI_TitleScreenController.Instance.DecisionMessage.text = "Are you sure?";
			
			GUI_TitleScreenController.Instance.ShowScreenForward(GUI_TitleScreenController.Instance.DecisionBoxParent);
			yield return new WaitForSeconds(0.3f);
		}
	}
	
}
