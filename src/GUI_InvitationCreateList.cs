/*
 * Polls the broadcast packet manager every 4 seconds for "invitation" packets, keeps one per game
 * id and rebuilds the rows only when the set of game ids changes. A second coroutine shows or
 * hides the invite popup once per second, using the flag the rebuild sets. Exceptions in a poll
 * are logged, and polling goes on.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GUI_InvitationCreateList : MonoBehaviour
{
    public Transform InvitationGroupParent;
	public GameObject       InvitationGroup;
	/// <summary>
	/// Written by UpdateInvitations and read by ShowHidePopupLoop.
	/// </summary>
	private bool IsPopupVisible = false;
    private HashSet<long> PreviousInvitationGameIds = new HashSet<long>();
	
	IEnumerator Start()
	{
		// Show hide popup
		StartCoroutine(ShowHidePopupLoop());
		
		// Show invitation list
		while(true)
		{
			try
			{
				// A poll that returns nothing or null leaves an empty set, which clears the rows
				// if any were shown.
				List<PsonObject> invitations = BroadcastPacketManager.Instance.PopPackets("invitation");

				// Remove duplicates
				Dictionary<string, PsonObject> unique = new Dictionary<string, PsonObject>();
				if (invitations != null)
				{
					foreach(PsonObject invitation in invitations)
					{
						// Keyed by game id, so later packets replace earlier ones: two packets for
						// the same game give one row.
						unique[invitation["gameId"].StringValue] = invitation;
					}
				}
                // Only game ids are compared, so a changed sender name for a known game does not
                // redraw.
                if (RequiresUpdate(unique.Values)) // No need to update if nothing changed
				    UpdateInvitations(new List<PsonObject>(unique.Values));
			}
			catch(Exception ex)
			{
                // Logging keeps the coroutine alive; the next poll runs after the usual wait.
                Debug.LogWarning(ex.ToString());
			}
			yield return new WaitForSeconds(4);
		}
	}

    private bool RequiresUpdate(ICollection<PsonObject> invitations)
    {
        if (PreviousInvitationGameIds.Count != invitations.Count)
        {
            return true;
        }
        foreach(PsonObject invitation in invitations)
        {
            if (!PreviousInvitationGameIds.Contains(invitation["gameId"].LongValue))
            {
                return true;
            }
        }
        return false;
    }

	private void UpdateInvitations(List<PsonObject> invitations)
	{
		// Remove existing objects
		List<Transform> items = new List<Transform>();
		foreach(Transform item in InvitationGroupParent)
			items.Add(item);
		foreach(Transform item in items)
			Destroy(item.gameObject);
        // Rebuilt from scratch so it matches the rows created below.
        PreviousInvitationGameIds = new HashSet<long>();
		
		// Create new objects
		for(int i = 0; i < invitations.Count; i++)
		{
			GameObject newGroup = (GameObject)Instantiate(InvitationGroup, new Vector3(0, 0, 0), Quaternion.identity);
			newGroup.transform.parent = InvitationGroupParent;
			// Same 1.1-unit spacing as the friend list: row 2 at y = -2.2.
			newGroup.transform.localPosition = new Vector3(0, i * -1.1f, 0);
			PsonObject invitation = invitations[i];
			newGroup.GetComponent<GUI_InvitationGroup>().SetInvitation(invitation["fromUserName"].StringValue, invitation["fromUserId"].LongValue, 
				                                                       invitation["gameId"].LongValue);
            PreviousInvitationGameIds.Add(invitation["gameId"].LongValue);
		}

		// Show Invite button
		bool isPopupVisible = (invitations.Count > 0);
		// Only the flag changes here; the popup follows within a second.
		if (IsPopupVisible != isPopupVisible)
		{
			IsPopupVisible = isPopupVisible;
		}
	}
	
	private IEnumerator ShowHidePopupLoop()
	{
		while(true)
		{
			// Show or Hide is called every second, whether or not the flag changed.
			yield return new WaitForSeconds(1);
			if (IsPopupVisible)
			{
				GUI_TitleInvitePopController.Instance.ShowInvite();
			}
			else
			{
				GUI_TitleInvitePopController.Instance.HideInvite();
			}
		}

	}
}
