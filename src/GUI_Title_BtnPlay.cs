/*
 * Starts the shared play flow as a coroutine owned by this button.
 */
using UnityEngine;

public class GUI_Title_BtnPlay : PSBase_Button {
    protected override void PSOnButtonPressed() {
        StartCoroutine(CurrentNetworkGameState.Instance.HandlePlay());
    }
}
