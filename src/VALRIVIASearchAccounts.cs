/*
 * Posts a hashed form holding the searched text to the searchAccounts service inside the caller's
 * coroutine. It then turns the JSON reply into success, message and a list of id and user name
 * pairs. Callers read the properties once Process has finished.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Lists the accounts whose user name contains the given text.
/// </summary>
public class VALRIVIASearchAccounts
{
    private bool success;
    /// <summary>
    /// Stays null when the request fails or the reply lacks success or message. A failure later in
    /// parsing leaves only the accounts read up to that point.
    /// </summary>
    private List<Account> accounts;
    private string message = "Internet connection problem.";

    private string ServiceUri
    {
        get
        {
            return new Uri(VALRIVIAConstants.ServicesBaseUri, "searchAccounts").AbsoluteUri;
        }
    }

    public IEnumerator Process(string userName)
    {
        HashedWWWForm form = new HashedWWWForm();
        form.AddField("userName", userName);

        WWW www = form.GetWWW(ServiceUri);

        yield return www;

        if (www.error == null)
        {
            try
            {
                PsonObject response = new Pson().Decode(www.text);
                this.success = response["success"].BoolValue;
                this.message = response["message"].StringValue;

                // Keyed by account id as text with the user name as the value, e.g. "42": "an".
                this.accounts = new List<Account>();
                // Enumerating a decoded object yields its key names, so each pass reads one
                // account. A key that is not a whole number makes long.Parse throw into the catch,
                // with success set to false.
                foreach (string id in response["accounts"])
                {
                    Account account = new Account
                    {
                        Id = long.Parse(id),
                        UserName = response["accounts"][id].StringValue
                    };
                    this.accounts.Add(account);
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

    public List<Account> Accounts
    {
        get { return this.accounts; }
    }

    public string Message
    {
        get { return this.message; }
    }

    public bool Success
    {
        get { return this.success; }
    }

    public class Account
    {
        public long Id;
        public string UserName;
    }
}
