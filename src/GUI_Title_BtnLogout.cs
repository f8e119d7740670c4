/*
 * Logout button that removes itself once a loaded account is flagged by IsGameCenterAccount, and
 * on press clears account, connection and game state before restarting.
 */
using UnityEngine;
using System.Collections;

public class GUI_Title_BtnLogout : PSBase_Button {
    protected override void Start() {
        base.Start();
        StartCoroutine(HideForGameCenter());
    }
	
    /// <summary>
    /// Polls once a second; destroying this button's object also stops the coroutine, so the loop
    /// ends after removal.
    /// </summary>
    private IEnumerator HideForGameCenter() {
        while (true) {
            yield return new WaitForSeconds(1f);
            if (VALRIVIAAccountSettings.IsLoaded && VALRIVIAAccountSettings.IsGameCenterAccount) {
                Destroy(gameObject);
            }
        }
    }
	
    protected override void PSOnButtonPressed() {
        VALRIVIAAccountSettings.Clear();
        BroadcastPacketManager.Instance.Disconnect();
        CurrentNetworkGameState.Clear();
        // Clearing the rematch flag makes the next GUI_WelcomeScreen to wake run its opening
        // sequence.
        GameState.IsTitleScreenRematch = false;
        SceneManager.LoadRestart(false);
    }
}
