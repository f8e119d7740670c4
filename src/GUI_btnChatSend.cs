/*
 * Sends table chat. In the editor it broadcasts the typed text with the sender's user name to the
 * game, clears the field, and grants a foul-mouth achievement if the message contains a listed
 * word. Elsewhere the button only opens the device keyboard.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUI_btnChatSend : PSBase_Button {
	
	protected override void PSOnButtonPressed() {
		
		if (Application.isEditor) {
			
			if (GUI_InputFieldController.Instance.userInputTableChatInput != string.Empty){
				
				string msg = GUI_InputFieldController.Instance.userInputTableChatInput;
				
				var content = new Dictionary<string, object>() {
					{ "fromUserName", VALRIVIAAccountSettings.UserName },
					{ "message", msg }                                     
				};
				
				BroadcastPacketManager.Instance.SendToGame("chatMessage", new Pson().Encode(content));
				
				GUI_InputFieldController.Instance.userInputTableChatInput = string.Empty;
				
				
				//Check the message for any profanities
				string[] profanityList = { "fuck", "shit", "bitch", "du ma" };

				bool isProfane = false;
				foreach ( string profanity in profanityList ) {
					
					// Case-insensitive substring match, so a listed word inside a longer word also
					// counts.
					if ( msg.ToLower().Contains(profanity) ) {
						isProfane = true;
					}
				} 
					
				if ( isProfane ) {
					AchievementsManager.AddFoulMouth();
				}
				
			}
			
		} else {

			KeyboardDeviceInput.Instance.KeyboardOpen();

		}
		
	}	
	
	
}
