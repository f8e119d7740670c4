/*
 * Create-game button on the invite screen. It shows the wait screen, asks the server to create a
 * game, and on success connects to it and opens the user search screen; on failure the invite
 * screen comes back. IsLocked ignores presses until the whole flow, including its last transition
 * wait, has finished.
 */
using UnityEngine;
using System.Collections;

public class GUI_Invitation_BtnCreate : PSBase_Button
{	
    /// <summary>
    /// Cleared only at the end of CreateGame, after its final 0.3 s wait.
    /// </summary>
    private bool IsLocked;

	protected override void PSOnButtonPressed()
	{
        StartCoroutine(HandleButton());
	}

    private IEnumerator HandleButton()
    {
        if (!IsLocked)
        {
            IsLocked = true;
            // Show wait screen
            GUI_TitleScreenController.Instance.WaitIndicatorStart();
            GUI_TitleScreenController.Instance.ShowScreenForward(GUI_TitleScreenController.Instance.WaitIndicatorParent);
            GUI_TitleScreenController.Instance.HideScreenForward(GUI_TitleScreenController.Instance.NewGameInviteParent);

            // Wait for screens to transition
            yield return new WaitForSeconds(0.3f);

            // Create new game
            StartCoroutine(CreateGame());
        }
    }
	
	/// <summary>
	/// Runs as its own coroutine; the lock set in HandleButton stays on until this ends.
	/// </summary>
	private IEnumerator CreateGame()
	{
		// Create game
		VALRIVIACreateGameState create = new VALRIVIACreateGameState();
		// Waits for the request to finish before Success is read.
		yield return StartCoroutine(create.Process(0, string.Empty));
		
		// Hide wait screen, show add friend screen; on failure the new game screen comes back.
		GUI_TitleScreenController.Instance.HideScreenBackward(GUI_TitleScreenController.Instance.WaitIndicatorParent);
		if (create.Success)
		{
			// Start session
			BroadcastPacketManager.Instance.ConnectGame(create.GameId);
			// Logs the id from the current game state right after connecting.
			Debug.Log("Game Id: " + CurrentNetworkGameState.State.GameId);
			
			GUI_TitleScreenController.Instance.ShowScreenForward(GUI_TitleScreenController.Instance.SearchUserParent);
		}
		else
		{
			GUI_TitleScreenController.Instance.ShowScreenBackward(GUI_TitleScreenController.Instance.NewGameInviteParent);
		}
		GUI_TitleScreenController.Instance.WaitIndicatorStop();
		yield return new WaitForSeconds(0.3f);
        IsLocked = false;
	}
}
