/*
 * Start button for the waiting room. It shows an alert unless the game has at least two players
 * and every one is marked Ready; otherwise it shows the wait indicator and asks
 * CurrentNetworkGameState to start the game. IsLocked stops a repeated press from running the
 * check again while an earlier press is still in its delays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUI_WaitingRoom_BtnStart : PSBase_Button {
    /// <summary>
    /// Stays set for the whole coroutine, including the final 0.3 s wait, so presses during that
    /// time are ignored.
    /// </summary>
    private bool IsLocked;
	
    protected override void PSOnButtonPressed() {
        StartCoroutine(HandleButton());
    }
	
    private IEnumerator HandleButton() {
        if (!IsLocked) {
            IsLocked = true;

            // Without game state nothing is shown, but the lock still waits 0.3 s before release.
            if (CurrentNetworkGameState.HasState) {
                if (CurrentNetworkGameState.State.PlayerIds.Count < 2) {
                    GUI_TitleScreenController.Instance.HideScreenForwardForAlertBox(GUI_TitleScreenController.Instance.WaitingRoomParent);
                    GUI_TitleScreenController.Instance.AlertTitle.text = string.Empty;
                    GUI_TitleScreenController.Instance.AlertMsg.text = "Need more players";
                    GUI_TitleScreenController.Instance.ShowScreenForward(GUI_TitleScreenController.Instance.AlertboxParent);
                    yield return new WaitForSeconds(.3f);
                } else {
                    bool isReady = true;
                    if (CurrentNetworkGameState.State.AccountGamePresence.Count == 0) {
                        isReady = false;
                    }
                    // A player id missing from the presence map, or mapped to any state other than
                    // Ready, makes the room not ready; three players with two Ready gives the Not
                    // Ready alert.
                    foreach (long id in CurrentNetworkGameState.State.PlayerIds) {
                        if (!CurrentNetworkGameState.State.AccountGamePresence.ContainsKey(id) 
                            || CurrentNetworkGameState.State.AccountGamePresence[id] != WaitingRoomPlayerState.Ready) {
                            isReady = false;
                        }
                    }
                    
                    if (isReady) {
                        GUI_TitleScreenController.Instance.HideScreenForward(GUI_TitleScreenController.Instance.WaitingRoomParent);
                        GUI_TitleScreenController.Instance.ShowScreenForward(GUI_TitleScreenController.Instance.WaitIndicatorParent);
                        // The wait indicator is shown 0.3 s before SetStartGame is called.
                        GUI_TitleScreenController.Instance.WaitIndicatorStart();
                        yield return new WaitForSeconds(.3f);
                        CurrentNetworkGameState.SetStartGame();
                    } else {
                        GUI_TitleScreenController.Instance.HideScreenForwardForAlertBox(GUI_TitleScreenController.Instance.WaitingRoomParent);
                        GUI_TitleScreenController.Instance.AlertTitle.text = "Not Ready";
                        GUI_TitleScreenController.Instance.AlertMsg.text = "Waiting for players\nto join";
                        GUI_TitleScreenController.Instance.ShowScreenForward(GUI_TitleScreenController.Instance.AlertboxParent);
                        yield return new WaitForSeconds(.3f);
                    }
                }
            }
            yield return new WaitForSeconds(.3f);
            IsLocked = false;
        }
    }
}
