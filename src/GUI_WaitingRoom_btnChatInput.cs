/*
 * Opens the device keyboard when the chat input field is tapped.
 */
using UnityEngine;

public class GUI_WaitingRoom_btnChatInput : PSBase_Button {
    protected override void PSOnButtonPressed() {
        KeyboardDeviceInput.Instance.KeyboardOpen();
    }
}
