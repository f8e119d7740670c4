/*
 * Posts a hashed form with the current account id and a friend id to the addFriend service. It
 * waits for the reply inside the caller's coroutine, then reads success and message from the
 * reply's JSON. Callers read Success and Message after Process has finished.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Makes the given account a friend of the account in VALRIVIAAccountSettings.Id.
/// </summary>
public class VALRIVIAAddFriend
{
    private bool success;
    private string message = "Internet connection problem.";

    private string ServiceUri
    {
        get
        {
            return new Uri(VALRIVIAConstants.ServicesBaseUri, "addFriend").AbsoluteUri;
        }
    }

    public IEnumerator Process(long friendId)
    {
        HashedWWWForm form = new HashedWWWForm();
        form.AddField("accountId", VALRIVIAAccountSettings.Id.ToString());
        form.AddField("friendId", friendId.ToString());

        WWW www = form.GetWWW(ServiceUri);

        yield return www;

        if (www.error == null)
        {
            try
            {
                PsonObject response = new Pson().Decode(www.text);
                // A missing key or a value that is not a boolean throws and lands in the catch
                // below.
                this.success = response["success"].BoolValue;
                this.message = response["message"].StringValue;
            }
            catch (Exception ex)
            {
                this.success = false;
                this.message = ex.ToString();
                Debug.Log(this.Message);
            }
        }
    }

    public string Message
    {
        get { return this.message; }
    }

    public bool Success
    {
        get { return this.success; }
    }
}
