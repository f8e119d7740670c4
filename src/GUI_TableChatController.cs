/*
 * Shows up to four chat lines. Every half second, UpdateMessages drains chatMessage packets from
 * BroadcastPacketManager and then any queued system messages, adding each with a 0.3 second gap.
 * AddMessage pushes older lines up, drops the oldest beyond four, truncates long text and
 * highlights the local user's lines. The chat starts fading twenty seconds after the latest line.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUI_TableChatController : MonoBehaviour
{
    public Transform ChatTextParent;
    public TextMesh ChatText;
    public Material MaterialHighlight;
    private int MaxLines = 4;
    private int MaxChar = 47;
    public List<TextMesh> ChatLine;
    private List<string> SystemMessages = new List<string>();
    public static GUI_TableChatController instance;


    void Awake()
    {
        instance = GameObject.Find("GlobalScripts").GetComponent<GUI_TableChatController>();
    }

    void Start()
    {
        ChatLine = new List<TextMesh>();
        StartCoroutine(UpdateMessages());
    }

    IEnumerator hideChat()
    {
        yield return new WaitForSeconds(20);
        iTween.FadeTo(ChatTextParent.gameObject, iTween.Hash("alpha", 0, "includechildren", true, "time", 10f));
    }

    IEnumerator UpdateMessages()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            if (BroadcastPacketManager.Instance.IsConnected)
            {
                var messages = BroadcastPacketManager.Instance.PopPackets("chatMessage");

                if (messages != null)
                {
                    foreach (var message in messages)
                    {
                        AddMessage(message["fromUserName"].StringValue, message["message"].StringValue);

                        yield return new WaitForSeconds(0.3f);
                    }
                }
            }

            if (SystemMessages.Count > 0)
            {
                // Swaps in a new list before iterating, so AddSystemMessage calls made during the
                // waits below go to the next batch instead of changing the list being enumerated.
                var pendingMessages = SystemMessages;
                SystemMessages = new List<string>();

                foreach (var message in pendingMessages)
                {
                    AddMessage("Server", message);
                    yield return new WaitForSeconds(0.3f);
                }

            }

        }
    }

    public void AddSystemMessage(string message)
    {
        SystemMessages.Add(message);
    }

    private void AddMessage(string fromUser, string message)
    {
        // Restores full opacity at once and restarts the hide timer, so each new line keeps the
        // chat visible for another twenty seconds.
        iTween.FadeTo(ChatTextParent.gameObject, iTween.Hash("alpha", 1, "includechildren", true, "time", 0));
        StopCoroutine("hideChat");
        StartCoroutine("hideChat");

        if (ChatLine.Count > 0)
        {

            foreach (TextMesh t in ChatLine)
            {

                // Each existing line moves up 0.31 so the new line can take the bottom slot at
                // local y 0.
                iTween.MoveBy(t.gameObject, iTween.Hash("y", 0.31f, "time", 0.2f));
            }
            // With four lines already shown, the oldest is destroyed before the new one is added,
            // so at most four remain.
            if (ChatLine.Count == MaxLines)
            {
                Destroy(ChatLine[0].gameObject);
                ChatLine.RemoveAt(0);
            }
        }
        var newChat = (TextMesh)Instantiate(ChatText, new Vector3(0, 0, 0), Quaternion.identity);
        newChat.transform.parent = ChatTextParent;
        newChat.transform.localPosition = new Vector3(0, 0, 0);
        newChat.transform.localScale = new Vector3(0.1391159f, 0.1391159f, 0.1391159f);

        if (message.Length > MaxChar)
        {
            // A message over 47 characters keeps its first 47 and gains an ellipsis, making 50
            // characters before the sender prefix.
            message = message.Substring(0, MaxChar) + "...";
        }
        newChat.text = "[" + fromUser + "]: " + message;
        if (fromUser.Equals(VALRIVIAAccountSettings.UserName))
        {
            newChat.renderer.material = MaterialHighlight;
        }
        ChatLine.Add(newChat);


    }
}
