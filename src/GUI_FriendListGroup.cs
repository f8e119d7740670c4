/*
 * Acts as one friend row: it holds the friend's id and name and, at Start, adds a button whose
 * presses call OnAccept by name. OnAccept adds that friend to the current game state, starts an
 * add-friend request and moves from the search screen to the waiting room.
 */
using UnityEngine;

public class GUI_FriendListGroup : MonoBehaviour
{
    public GameObject UserNameButton;
    public TextMesh UserNameText;
    public Transform BackPanel;
    private long FriendId;
    private string FriendName;
	
	private void Start()
	{
		// The button calls the method named in OnButtonPressedMessage on this object, so renaming
		// OnAccept breaks the link.
		PSButton buttonScript = UserNameButton.AddComponent<PSButton>();
        buttonScript.OnButtonPressedTarget = this;
        buttonScript.OnButtonPressedMessage = "OnAccept";
		// Found by absolute scene path; renaming these objects leaves the lookups null.
		buttonScript.PRenderTexturePlate = GameObject.Find("/GUI_Title/SearchUserParent/FriendListScrollView");
        buttonScript.PRenderTexturePlateCamera = Camera.main;
        buttonScript.PCamera = GameObject.Find("/GUI_FriendsGroup/CameraScroll_FriendsList").camera;
		buttonScript.PRenderTextureMappingEnabled = true;
	}

    /// <summary>
    /// Must be called before a press; until then FriendId is 0 and FriendName is null.
    /// </summary>
    public void SetFriend(long id, string name)
    {
        this.FriendId = id;
        this.FriendName = name;
        this.UserNameText.text = name;
    }

    public bool BackPanelEnabled
    {
        set
        {
            this.BackPanel.gameObject.renderer.enabled = value;
        }
    }

    public void OnAccept()
    {
        CurrentNetworkGameState.AddPlayer(FriendId, FriendName);

        VALRIVIAAddFriend addFriend = new VALRIVIAAddFriend();
        // The request is started but not awaited, so the screens change right away and its result
        // is not checked.
        StartCoroutine(addFriend.Process(FriendId));

        // Hide Search screen, show New Game waiting room
        GUI_TitleScreenController.Instance.HideScreenForwardForAlertBox(GUI_TitleScreenController.Instance.SearchUserParent);
        GUI_TitleScreenController.Instance.ShowScreenForward(GUI_TitleScreenController.Instance.WaitingRoomParent);
    }
}
