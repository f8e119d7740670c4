/*
 * Opens the device keyboard for chat and, once typing is done, sends the text as a chatMessage
 * packet when a table or waiting-room chat controller exists. KeyboardOpen must run first, since
 * KeyboardCheck polls the keyboard it stores.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class KeyboardDeviceInput : MonoBehaviour {
    public static KeyboardDeviceInput Instance;

    private iPhoneKeyboard keyboard;
    /// <summary>
    /// Text from the last finished entry, used to seed the next keyboard.
    /// </summary>
    private string iPhoneText = string.Empty;

    private void Awake() {
        Instance = GameObject.Find("/GlobalScripts").GetComponent<KeyboardDeviceInput>();
    }

    public void KeyboardOpen() {
        keyboard = iPhoneKeyboard.Open(iPhoneText, iPhoneKeyboardType.Default);
        keyboard.text = string.Empty;
        StartCoroutine(KeyboardCheck());
    }

    private IEnumerator KeyboardCheck() {
        while (!keyboard.done) {
            yield return new WaitForSeconds(0.2f);
        }

        iPhoneText = keyboard.text;
        GUI_InputFieldController.Instance.userInputWaitingRoomChat = string.Empty;

        // Unity objects test true only while they exist, so chat is sent only from a scene that
        // has a chat controller.
        if (GUI_TableChatController.instance || GUI_WaitingRoomChatController.instance) {
            if (iPhoneText.Trim().Length > 0) {
                // The packet uses the fromUserName and message keys that
                // GUI_WaitingRoomChatController reads back.
                Dictionary<string, object> message = new Dictionary<string, object> {
                    {"fromUserName", VALRIVIAAccountSettings.UserName},
                    {"message", iPhoneText}
                };

                BroadcastPacketManager.Instance.SendToGame("chatMessage", new Pson().Encode(message));
                keyboard.text = string.Empty;

                // Any listed word found in the lowercased text grants the achievement once for
                // that message.
                string[] words = new string[] { "fuck", "shit", "bitch", "du ma" };
                bool isFoulMouth = false;
                foreach (string word in words) {
                    if (iPhoneText.ToLower().Contains(word)) {
                        isFoulMouth = true;
                    }
                }
                if (isFoulMouth) {
                    AchievementsManager.AddFoulMouth();
                }
            }
        }
    }
}
