/*
 * Joins a game from an invitation and draws the invitation heading label. JoinGame swaps the
 * invite screen for the wait screen, starts an add-friend request for the sender and connects to
 * the game. It then polls for up to 30 seconds for a game state with a non-negative sequence id,
 * and shows the waiting room on success or the invite screen again on timeout.
 */
using UnityEngine;
using System.Collections;

public class GUI_InvitationGroupController : MonoBehaviour
{
	public Transform LabelParent;
    public TextMesh InvitationLabel;

    private static GUI_InvitationGroupController instance;

    public static GUI_InvitationGroupController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.Find("/GlobalScripts").GetComponent<GUI_InvitationGroupController>();
            }
            return instance;
        }
    }
	
	private void Start()
	{
		TextMesh newLabel = (TextMesh)Instantiate(InvitationLabel, new Vector3(0, 0, 0), Quaternion.identity);
		newLabel.transform.parent = LabelParent;
		newLabel.transform.localPosition = new Vector3(0, 0, 0);
		newLabel.transform.localScale = new Vector3(0.21f, 0.21f, 0.21f);
		newLabel.text = "Invitation from friends";
	}
	
	public IEnumerator JoinGame(long gameId, long fromAccountId)
	{
		// Hide invite screen, show wait screen
		GUI_TitleScreenController.Instance.HideScreenForward(GUI_TitleScreenController.Instance.NewGameInviteParent);
		GUI_TitleScreenController.Instance.ShowScreenBackward(GUI_TitleScreenController.Instance.WaitIndicatorParent);
		
		// Wait for screens to transition
		GUI_TitleScreenController.Instance.WaitIndicatorStart();
		// Gives the screen transitions 0.3 s before the network work starts.
		yield return new WaitForSeconds(0.3f);
		
		// Add friend
		VALRIVIAAddFriend addFriend = new VALRIVIAAddFriend();
        StartCoroutine(addFriend.Process(fromAccountId));
		
		// Join game
		BroadcastPacketManager.Instance.ConnectGame(gameId, -1);
		Debug.Log("Join game " + gameId);
		
		// Wait for a maximum of 30s to get sequence id of new game state
        float timeoutTime = Time.time + 30;
		// Checked once per second: a state that arrives at 4.2 s is seen at the next check, near 5
		// s.
		while(Time.time < timeoutTime && (!CurrentNetworkGameState.HasState || CurrentNetworkGameState.State.SequenceId < 0))
		{

			Debug.Log("Wait for HasState and seq id");
			yield return new WaitForSeconds(1);
		}
		
		Debug.Log("Game Id: " + CurrentNetworkGameState.State.GameId);
				
		// Hide wait screen
		GUI_TitleScreenController.Instance.HideScreenForward(GUI_TitleScreenController.Instance.WaitIndicatorParent);
		GUI_TitleScreenController.Instance.WaitIndicatorStop();
		
		// The outcome is chosen by whether the deadline has passed, not by checking the state
		// again.
		if (Time.time < timeoutTime)
		{	
			// Show lobby screen
			GUI_TitleScreenController.Instance.ShowScreenForward(GUI_TitleScreenController.Instance.WaitingRoomParent);
		}
		else
		{
			// Show join game screen
			GUI_TitleScreenController.Instance.ShowScreenBackward(GUI_TitleScreenController.Instance.NewGameInviteParent);
		}
		
		// Wait for screens to transition
		yield return new WaitForSeconds(0.3f);
	}
}
