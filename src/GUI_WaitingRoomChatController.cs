/*
 * Shows the waiting-room chat as a stack of at most five TextMesh lines. A coroutine polls the
 * broadcast connection every half second for chatMessage packets and hands each to AddMessage,
 * which pushes older lines up and spawns the new one at the bottom. Lines from the logged-in user
 * get the highlight material, and on device Start also wires the input field to open the keyboard.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUI_WaitingRoomChatController : MonoBehaviour {
    public Transform ChatTextParent;
    public TextMesh ChatText;
    public Material MaterialHighlight;
    public List<TextMesh> ChatLine;

    public static GUI_WaitingRoomChatController instance;

    private int MaxLines = 5;
    private int MaxChar = 55;

    /// <summary>
    /// instance is the component on the object named GlobalScripts, found by name;
    /// KeyboardDeviceInput tests it to decide whether chat can be sent.
    /// </summary>
    private void Awake() {
        instance = GameObject.Find("GlobalScripts").GetComponent<GUI_WaitingRoomChatController>();
    }

	// Use this for initialization
	private void Start () {
        ChatLine = new List<TextMesh>();
        StartCoroutine(UpdateMessages());

        if (Application.isEditor) {

        } else {
            GameObject btn = GameObject.Find("/GUI_Title/WaitingRoomParent/BtnChatInputField");
            btn.AddComponent(typeof(BoxCollider));
            btn.AddComponent(typeof(GUI_WaitingRoom_btnChatInput));
        }
    }
	
    private IEnumerator UpdateMessages() {
        while (true) {
            yield return new WaitForSeconds(0.5f);

            if (BroadcastPacketManager.Instance.IsConnected) {
                List<PsonObject> messages = BroadcastPacketManager.Instance.PopPackets("chatMessage");

                if (messages != null) {
                    foreach (PsonObject message in messages) {
                        AddMessage(message["fromUserName"].StringValue, message["message"].StringValue);
                        // The 0.3 s pause is longer than the 0.2 s upward tween in AddMessage, so
                        // each shift finishes before the next message starts another.
                        yield return new WaitForSeconds(0.3f);
                    }
                }
            }
        }
    }

    public void AddMessage(string fromUser, string message) {
        if (ChatLine.Count > 0) {
            foreach (TextMesh tm in ChatLine) {
                iTween.MoveBy(tm.gameObject, iTween.Hash("y", 0.42f, "time", 0.2f));
            }
            // At five lines the oldest is destroyed after its tween starts, so the count stays
            // five; a sixth message leaves lines two to six.
            if (ChatLine.Count == MaxLines) {
                Destroy(ChatLine[0].gameObject);
                ChatLine.RemoveAt(0);
            }
        }

        TextMesh newChat = (TextMesh) Instantiate(ChatText, new Vector3(0, 0, 0), Quaternion.identity);
        newChat.transform.parent = ChatTextParent;
        newChat.transform.localPosition = new Vector3(0, 0, -0.5f);
        newChat.transform.localScale = new Vector3(0.18f, 0.18f, 0.18f);
        // A 60-character message becomes its first 55 characters plus three dots.
        if (message.Length > MaxChar)
            message = message.Substring(0, MaxChar) + "...";
        newChat.text = "[" + fromUser + "]: " + message;
        if (fromUser.Equals(VALRIVIAAccountSettings.UserName)) {
            newChat.renderer.material = MaterialHighlight;
        }

        ChatLine.Add(newChat);
    }
}
