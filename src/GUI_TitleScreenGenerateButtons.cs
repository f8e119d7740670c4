/*
 * At start, turns the title, alert, login, username, invitation, waiting-room, search, leaderboard
 * and logout GameObjects into clickable buttons. Each button gets a BoxCollider and then a
 * behaviour component of its own type, while the three scroll views get only a MeshCollider. The
 * waiting-room add and delete slot buttons share one component type each and differ only by the
 * SlotID written after the component is added. Any field left unassigned throws and stops every
 * step after it.
 */
using UnityEngine;

public class GUI_TitleScreenGenerateButtons : MonoBehaviour {
	private static GUI_TitleScreenGenerateButtons instance;
	//VARIABLE
	public GameObject btnPlay;
	public GameObject btnHowTo;
	public GameObject btnLeaderboard;
	public GameObject btnMoreGames;
	public GameObject btnAbout;
	public GameObject btnAchievements;

	public GameObject btnLoginCancel;
	public GameObject btnLoginConnect;

	public GameObject btnUsernameCancel;
	public GameObject btnUsernameNext;

	public GameObject btnInvitationCreate;
	public GameObject btnInvitationCancel;
	public GameObject InvitationScrollView;

	public GameObject btnWaitingRoomAddSlot02;
	public GameObject btnWaitingRoomAddSlot03;
	public GameObject btnWaitingRoomAddSlot04;
	public GameObject btnWaitingRoomDeleteSlot02;
	public GameObject btnWaitingRoomDeleteSlot03;
	public GameObject btnWaitingRoomDeleteSlot04;
	public GameObject btnWaitingRoomStart;
	public GameObject btnWaitingRoomLeave;
	public GameObject btnWaitingRoomChatSend;

	public GameObject btnLeaderboardBack;
	public GameObject btnLeaderboardScrollView;

	public GameObject btnSearchUser;
	public GameObject btnSearchBack;
    public GameObject FriendListScrollView;

    public GameObject btnAlertOK;
    public GameObject btnLogout;


	public static GUI_TitleScreenGenerateButtons Instance
	{
		get
		{
			// Looked up on first access and cached, so it is the component on /GlobalScripts
			// rather than whichever object runs this code.
			if (instance == null)
			{
				instance = GameObject.Find("/GlobalScripts").GetComponent<GUI_TitleScreenGenerateButtons>();
			}
			return instance;
		}
	}

	// Use this for initialization
	void Start () 
	{
		//btnPlay
		btnPlay.AddComponent (typeof (BoxCollider));
		btnHowTo.AddComponent (typeof (BoxCollider));
		btnLeaderboard.AddComponent (typeof (BoxCollider));
		btnMoreGames.AddComponent (typeof (BoxCollider));
		btnAbout.AddComponent (typeof (BoxCollider));
		btnAchievements.AddComponent(typeof(BoxCollider));

		btnPlay.AddComponent (typeof (GUI_Title_BtnPlay));
		btnHowTo.AddComponent (typeof (GUI_Title_BtnHowTo));
		btnLeaderboard.AddComponent (typeof (GUI_Title_BtnLeaderboard));
		btnMoreGames.AddComponent (typeof (GUI_Title_BtnMoreGames));
		btnAbout.AddComponent (typeof (GUI_Title_BtnAbout));
		btnAchievements.AddComponent(typeof(GUI_Title_BtnAchievements));

        //btnAlertBox
        btnAlertOK.AddComponent(typeof(BoxCollider));
        btnAlertOK.AddComponent(typeof(GUI_Alert_BtnOK));

		//btnLogin
		btnLoginCancel.AddComponent(typeof(BoxCollider));
		btnLoginConnect.AddComponent(typeof(BoxCollider));
		btnUsernameCancel.AddComponent(typeof(BoxCollider));
		btnUsernameNext.AddComponent(typeof(BoxCollider));

		btnLoginCancel.AddComponent(typeof(GUI_Login_BtnCancel));
		btnLoginConnect.AddComponent(typeof(GUI_Login_BtnConnect));
		btnUsernameCancel.AddComponent(typeof(GUI_Username_BtnCancel));
		btnUsernameNext.AddComponent(typeof(GUI_Username_BtnNext));

		//btnInvitation
		btnInvitationCreate.AddComponent(typeof(BoxCollider));
		btnInvitationCancel.AddComponent(typeof(BoxCollider));
		// A MeshCollider follows the object's mesh shape instead of a box.
		InvitationScrollView.AddComponent(typeof(MeshCollider));

		btnInvitationCreate.AddComponent(typeof(GUI_Invitation_BtnCreate));
		btnInvitationCancel.AddComponent(typeof(GUI_Invitation_BtnCancel));

        //btnWaitingRoom
		btnWaitingRoomAddSlot02.AddComponent(typeof(BoxCollider));
		btnWaitingRoomAddSlot03.AddComponent(typeof(BoxCollider));
		btnWaitingRoomAddSlot04.AddComponent(typeof(BoxCollider));
		// All three share one type, so only the SlotID set below tells them apart.
		btnWaitingRoomAddSlot02.AddComponent(typeof(GUI_WaitingRoomSlot_BtnAdd));
		btnWaitingRoomAddSlot03.AddComponent(typeof(GUI_WaitingRoomSlot_BtnAdd));
		btnWaitingRoomAddSlot04.AddComponent(typeof(GUI_WaitingRoomSlot_BtnAdd));
		// Buttons named 02, 03 and 04 get SlotID 1, 2 and 3, one less than the number in the name;
		// no button here gets 0.
		btnWaitingRoomAddSlot02.GetComponent<GUI_WaitingRoomSlot_BtnAdd>().SlotID = 1;
		btnWaitingRoomAddSlot03.GetComponent<GUI_WaitingRoomSlot_BtnAdd>().SlotID = 2;
		btnWaitingRoomAddSlot04.GetComponent<GUI_WaitingRoomSlot_BtnAdd>().SlotID = 3;
		
		btnWaitingRoomDeleteSlot02.AddComponent(typeof(BoxCollider));
		btnWaitingRoomDeleteSlot03.AddComponent(typeof(BoxCollider));
		btnWaitingRoomDeleteSlot04.AddComponent(typeof(BoxCollider));
		btnWaitingRoomDeleteSlot02.AddComponent(typeof(GUI_WaitingRoomSlot_BtnDelete));
		btnWaitingRoomDeleteSlot03.AddComponent(typeof(GUI_WaitingRoomSlot_BtnDelete));
		btnWaitingRoomDeleteSlot04.AddComponent(typeof(GUI_WaitingRoomSlot_BtnDelete));
		// Delete buttons use the same numbering as the add buttons, so each pair acts on the same
		// SlotID.
		btnWaitingRoomDeleteSlot02.GetComponent<GUI_WaitingRoomSlot_BtnDelete>().SlotID = 1;
		btnWaitingRoomDeleteSlot03.GetComponent<GUI_WaitingRoomSlot_BtnDelete>().SlotID = 2;
		btnWaitingRoomDeleteSlot04.GetComponent<GUI_WaitingRoomSlot_BtnDelete>().SlotID = 3;
		
		btnWaitingRoomStart.AddComponent(typeof(BoxCollider));
		btnWaitingRoomLeave.AddComponent(typeof(BoxCollider));
		btnWaitingRoomStart.AddComponent(typeof(GUI_WaitingRoom_BtnStart));
		btnWaitingRoomLeave.AddComponent(typeof(GUI_WaitingRoom_BtnLeave));
		
		btnWaitingRoomChatSend.AddComponent(typeof(BoxCollider));
		btnWaitingRoomChatSend.AddComponent(typeof(GUI_WaitingRoom_BtnChatSend));

		//btnSearchUser
		btnSearchBack.AddComponent(typeof(BoxCollider));
		btnSearchUser.AddComponent(typeof(BoxCollider));
		FriendListScrollView.AddComponent(typeof(MeshCollider));

		btnSearchBack.AddComponent(typeof(GUI_Search_BtnBack));
		btnSearchUser.AddComponent(typeof(GUI_Search_BtnSearch));
		
		//btnLeaderboard
		btnLeaderboardBack.AddComponent(typeof(BoxCollider));
		btnLeaderboardScrollView.AddComponent(typeof(MeshCollider));
		
		btnLeaderboardBack.AddComponent(typeof(GUI_Leaderboard_BtnBack));
		
        //btnLogout
        btnLogout.AddComponent<BoxCollider>();
        // The generic AddComponent form does the same as the typeof calls above.
        btnLogout.AddComponent<GUI_Title_BtnLogout>();
	}

}
