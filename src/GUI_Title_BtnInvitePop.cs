/*
 * Closes the invite popup, then starts the shared play flow as a coroutine owned by this button.
 */
using UnityEngine;

public class GUI_Title_BtnInvitePop : PSBase_Button {
    protected override void PSOnButtonPressed() {
        GUI_TitleInvitePopController.Instance.HideInvite();
        StartCoroutine(CurrentNetworkGameState.Instance.HandlePlay());
    }
}
