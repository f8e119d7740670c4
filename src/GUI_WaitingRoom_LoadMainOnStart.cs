/*
 * Polls every 0.1 s until the shared game state reports it has started, then loads the main scene
 * once and ends the loop.
 */
using UnityEngine;
using System.Collections;

public class GUI_WaitingRoom_LoadMainOnStart : MonoBehaviour {
    private IEnumerator Start() {
        while (true) {
            yield return new WaitForSeconds(0.1f);
            if (CurrentNetworkGameState.HasState) {
                if (CurrentNetworkGameState.State.IsStarted) {
                    SceneManager.LoadMain(true);
                    break;
                }
            }
        }        
    }
}
