/*
 * Sends a leave notice for the current game, clears local game state, then slides the waiting room
 * out and the title screen back in.
 */
using UnityEngine;

public class GUI_WaitingRoom_BtnLeave : PSBase_Button {
    protected override void PSOnButtonPressed() {
        Debug.Log("TO DO: Disconnect users");
        CurrentNetworkGameState.SendGameLeave();
        CurrentNetworkGameState.Clear();
        GUI_TitleScreenController.Instance.HideScreenBackward(GUI_TitleScreenController.Instance.WaitingRoomParent);
        GUI_TitleScreenController.Instance.ShowTitleScreenBackward(GUI_TitleScreenController.Instance.TitleScreenParent);
    }
    
}
