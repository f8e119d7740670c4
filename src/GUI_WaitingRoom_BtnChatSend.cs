/*
 * In the editor, sends the typed waiting-room chat text as a chatMessage packet and clears the
 * field; on device it opens the keyboard, and KeyboardDeviceInput does the sending.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUI_WaitingRoom_BtnChatSend : PSBase_Button {
    protected override void PSOnButtonPressed() {
        if (Application.isEditor) {
            // Blank or whitespace-only input is not sent, but non-blank text is sent untrimmed.
            if (GUI_InputFieldController.Instance.userInputWaitingRoomChat.Trim().Length > 0) {
                Dictionary<string, object> message = new Dictionary<string, object> {
                {"fromUserName", VALRIVIAAccountSettings.UserName},
                {"message", GUI_InputFieldController.Instance.userInputWaitingRoomChat}
                };

                BroadcastPacketManager.Instance.SendToGame("chatMessage", new Pson().Encode(message));
                GUI_InputFieldController.Instance.userInputWaitingRoomChat = string.Empty;
            }
        } else {
            KeyboardDeviceInput.Instance.KeyboardOpen();
        }
    }
}
