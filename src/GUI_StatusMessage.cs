/*
 * Slides a message window up into view, then slides it back down after five seconds. Calling
 * ShowMessage again restarts the five-second timer and replays the slide from below.
 */
using UnityEngine;
using System.Collections;

public class GUI_StatusMessage : MonoBehaviour
{
    public static GUI_StatusMessage Instance;
    public Transform StatusMessageWindowParent;
    public TextMesh StatusMessageText;
    private bool isVisible;

    void Awake()
    {
        Instance = GameObject.Find("GlobalScripts").GetComponent<GUI_StatusMessage>();
    }

    void Start()
    {
        StatusMessageText.transform.parent = StatusMessageWindowParent;
        StatusMessageText.transform.localPosition = new Vector3(0f, -2.595018f, -0.2375569f);
    }

    public void ShowMessage(string message)
    {
        isVisible = true;
        // The string forms are used so that StopCoroutine can cancel the earlier timer by name
        // before a new one starts.
        StopCoroutine("HideMessageDelay");
        StartCoroutine("HideMessageDelay");
        StatusMessageText.text = message;
        StatusMessageWindowParent.localPosition = new Vector3(0f, -2f, 0f);
        iTween.MoveTo(StatusMessageWindowParent.gameObject, iTween.Hash("y", 0, "time", 0.2f, "islocal", true));

    }

    private IEnumerator HideMessageDelay()
    {
        yield return new WaitForSeconds(5);
        HideMessage();
    }

    public void HideMessage()
    {
        // isVisible keeps a second HideMessage call from replaying the slide-down.
        if (isVisible)
        {
            iTween.MoveTo(StatusMessageWindowParent.gameObject, iTween.Hash("y", -2, "time", 0.2f, "islocal", true));
        }
        isVisible = false;
    }
}
