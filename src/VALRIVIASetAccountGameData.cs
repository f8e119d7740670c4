/*
 * Posts the account's storage id and a data text made by the caller to the setAccountGameData
 * service as a hashed form. It waits for the reply within the caller's coroutine and reads success
 * and message from the reply's JSON.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Stores the given game data text for the account in VALRIVIAAccountSettings.Id.
/// </summary>
public class VALRIVIASetAccountGameData
{
    private bool success;
    /// <summary>
    /// Kept, with success false, when the request fails. An unreadable reply swaps in the exception
    /// text.
    /// </summary>
    private string message = "Internet connection problem.";

    private string ServiceUri
    {
        get
        {
            return new Uri(VALRIVIAConstants.ServicesBaseUri, "setAccountGameData").AbsoluteUri;
        }
    }

    public IEnumerator Process(string dataJson)
    {
        HashedWWWForm form = new HashedWWWForm();
        // The same id VALRIVIAGetAccountGameData reads, e.g. "com.example.tienlen/42".
        form.AddField("id", "com.example.tienlen/" + VALRIVIAAccountSettings.Id);
        // The text goes out as given; it is not checked or encoded as JSON here.
        form.AddField("data", dataJson);

        WWW www = form.GetWWW(ServiceUri);

        yield return www;

        if (www.error == null)
        {
            try
            {
                PsonObject response = new Pson().Decode(www.text);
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
