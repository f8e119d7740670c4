/*
 * Builds the scrolling list of friend rows under FriendsGroupParent and can swap it for account
 * search results. Start waits until account settings are loaded and the broadcast connection is
 * up, fetches the friend list, stores it as id-to-name pairs and draws it. Assigning
 * SearchAccountResults redraws the same rows from the search results, and assigning null draws the
 * stored friends again. Each redraw destroys every existing row and instantiates one FriendsGroup
 * prefab per entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUI_FriendListCreate : MonoBehaviour
{
    public Transform FriendsGroupParent;
	public GameObject       FriendsGroup;
	

    private static GUI_FriendListCreate instance;
    private Dictionary<long, string> searchAccountResults;

    private Dictionary<long, string> friends = new Dictionary<long, string>();
    private Dictionary<long, string> PreviousFriends = new Dictionary<long, string>();
    public static GUI_FriendListCreate Instance
    {
        get
        {
            if (instance == null)
            {
                // Resolved on first access from the component on the scene object at
                // /GlobalScripts, then cached.
                instance = GameObject.Find("/GlobalScripts").GetComponent<GUI_FriendListCreate>();
            }
            return instance;
        }
    }

    public int SearchAccountResultsCount
    {
        get
        {
            if (searchAccountResults == null)
                return 0;
            else
                return searchAccountResults.Count;
        }
    }
    
    public Dictionary<long, string> SearchAccountResults
    {
        set
        {
            searchAccountResults = value;
            // Null means the search was cleared, so the fetched friend list is shown again in the
            // same rows.
            if (value == null)
                UpdateFriends(friends);
            else
                UpdateFriends(searchAccountResults);
        }
    }
    
	IEnumerator Start()
	{
		// Wait for Account Settings to be loaded
		while(!VALRIVIAAccountSettings.IsLoaded || !BroadcastPacketManager.Instance.IsConnected)
		{
			// Polled once per second until both conditions hold.
			yield return new WaitForSeconds(1);
		}

		// Update list
		VALRIVIAGetFriends getFriends = new VALRIVIAGetFriends();
		yield return StartCoroutine(getFriends.Process());
		// On failure the existing friend list and rows are left as they are.
		if (getFriends.Success)
		{
            // A fresh dictionary keyed by id, so a repeated id keeps only the last name it arrives
            // with.
            friends = new Dictionary<long, string>();
			foreach(VALRIVIAGetFriends.Friend friend in getFriends.Friends)
			{
                friends[friend.Id] = friend.UserName;
			}
			UpdateFriends(friends);
		}
	}

    /// <summary>
    /// True when the count differs or any id is missing from PreviousFriends; names are not
    /// compared.
    /// </summary>
    private bool RequiresUpdate(Dictionary<long, string> friends)
    {
        if (PreviousFriends.Count != friends.Count)
        {
            return true;
        }
        foreach (long friendId in friends.Keys)
        {
            if (!PreviousFriends.ContainsKey(friendId))
            {
                return true;
            }
        }
        return false;
    }
	
	private void UpdateFriends(Dictionary<long, string> friends)
	{
		// Remove existing objects
		List<Transform> items = new List<Transform>();
		// Children are gathered first and destroyed afterwards, so the parent's transform is not
		// changed while it is being enumerated.
		foreach(Transform item in FriendsGroupParent)
			items.Add(item);
		foreach(Transform item in items)
			Destroy(item.gameObject);
        // Keeps a reference to the passed dictionary, not a copy.
        PreviousFriends = friends;
		
		// Create new objects
        int i = 0;

		foreach(KeyValuePair<long, string> friend in friends)
		{
			GameObject newGroup = (GameObject)Instantiate(FriendsGroup, Vector3.zero, Quaternion.identity);
			newGroup.transform.parent = FriendsGroupParent;
            // Rows are placed 1.1 units apart going down: the third row (i = 2) sits at y = -2.2.
            newGroup.transform.localPosition = new Vector3(0, i * -1.1f, 0);
            newGroup.GetComponent<GUI_FriendListGroup>().SetFriend(friend.Key, friend.Value);
            // Even rows hide their back panel, so rows 1, 3, 5 and so on show it and the list
            // alternates.
            if (i % 2 == 0)
            {
                newGroup.GetComponent<GUI_FriendListGroup>().BackPanelEnabled = false;
            }

            i++;
		}

		// Reset position
		Vector3 pos = FriendsGroupParent.transform.localPosition;
		// Puts the scroll parent back at y = 0 so the new list starts at its top.
		pos.y = 0;
		FriendsGroupParent.transform.localPosition = pos;

	}
}
