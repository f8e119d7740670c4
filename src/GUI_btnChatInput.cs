/*
 * Opens the device keyboard when the table chat field is pressed.
 */
using UnityEngine;

public class GUI_btnChatInput : PSBase_Button {
	
	protected override void PSOnButtonPressed() {
		
		KeyboardDeviceInput.Instance.KeyboardOpen();
		
	}	
	
	
}
