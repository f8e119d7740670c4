/*
 * Acts as one invitation row: it shows who sent the invitation and adds an Accept button that
 * calls OnAccept by name. A press runs the controller's JoinGame for this game and sender, and
 * IsLocked ignores further presses while that join is running.
 */
using UnityEngine;
using System.Collections;

public class GUI_InvitationGroup : MonoBehaviour
{
    public GameObject AcceptButton;
    public TextMesh InvitationText;

    private long GameId = 0;
    /// <summary>
    /// Set for the whole join, so repeated taps start only one join at a time.
    /// </summary>
    private bool IsLocked = false;
    private long FromAccountId;
	
	private void Start()
	{
		PSButton buttonScript = AcceptButton.AddComponent<PSButton>();
        buttonScript.OnButtonPressedTarget = this;
        buttonScript.OnButtonPressedMessage = "OnAccept";
		buttonScript.PRenderTexturePlate = GameObject.Find("/GUI_Title/NewGameJoinGameParent/InviteScrollView");
        buttonScript.PRenderTexturePlateCamera = Camera.main;
        buttonScript.PCamera = GameObject.Find("/GUI_InvitationGroup/CameraScroll_Invitation").camera;
		buttonScript.PRenderTextureMappingEnabled = true;
	}

    public void SetInvitation(string fromUserName, long fromAccountId, long gameId)
	{
        this.InvitationText.text = fromUserName + " has invited you to a match";
        this.GameId = gameId;
        this.FromAccountId = fromAccountId;
    }

    public void OnAccept()
    {
        StartCoroutine(HandleButton());
    }

    private IEnumerator HandleButton()
    {
        if (!IsLocked)
        {
            IsLocked = true;
            // JoinGame runs on the controller, so it goes on even if this row is destroyed by a
            // list rebuild.
            yield return GUI_InvitationGroupController.Instance.StartCoroutine(GUI_InvitationGroupController.Instance.JoinGame(GameId, FromAccountId));
            IsLocked = false;
        }
    }
}
