/*
 * Fetches the online friends of the account in VALRIVIAAccountSettings.Id and turns the reply's
 * friends object into a list of id and user-name pairs. Callers run Process as a coroutine and
 * read Friends afterward. Friends stays null if the request errors before decoding.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class VALRIVIAGetFriends
{
    private bool success;
    private List<Friend> friends;
    private string message = "Internet connection problem.";

    private string ServiceUri
    {
        get
        {
            return new Uri(VALRIVIAConstants.ServicesBaseUri, "getFriends").AbsoluteUri;
        }
    }

    public IEnumerator Process()
    {
        HashedWWWForm form = new HashedWWWForm();
        form.AddField("accountId", VALRIVIAAccountSettings.Id.ToString());
        // Sent as the literal string "true", so only online friends are requested.
        form.AddField("onlineOnly", "true");

        WWW www = form.GetWWW(ServiceUri);

        yield return www;

        if (www.error == null)
        {
            try
            {
                PsonObject response = new Pson().Decode(www.text);
                this.success = response["success"].BoolValue;
                this.message = response["message"].StringValue;

                this.friends = new List<Friend>();
                // Iterates the object's keys, so a reply like {"17": "x"} gives one Friend with Id
                // 17 and UserName "x".
                foreach (string id in response["friends"])
                {
                    // A key that isn't a valid long makes long.Parse throw into the catch, and
                    // friends already added stay in the list.
                    Friend friend = new Friend
                    {
                        Id = long.Parse(id),
                        UserName = response["friends"][id].StringValue
                    };
                    this.friends.Add(friend);
                }
            }
            catch (Exception ex)
            {
                this.success = false;
                this.message = ex.ToString();
                Debug.Log(this.Message);
            }
        }
    }

    public List<Friend> Friends
    {
        get { return this.friends; }
    }

    public string Message
    {
        get { return this.message; }
    }

    public bool Success
    {
        get { return this.success; }
    }

    public class Friend
    {
        public long Id;
        public string UserName;
    }
}
