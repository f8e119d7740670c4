/*
 * Posts a hashed form keyed by a fixed prefix joined to the stored account id. It keeps the
 * returned game data as a raw JSON string for the caller to parse. Callers run Process as a
 * coroutine, then check Success and HasGameData before reading GameDataJson.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Fetches the stored game data of the account in VALRIVIAAccountSettings.Id.
/// </summary>
public class VALRIVIAGetAccountGameData
{
    private bool success;
    private string gameDataJson;
    private bool hasGameData;
    private string message = "Internet connection problem.";

    private string ServiceUri
    {
        get
        {
            return new Uri(VALRIVIAConstants.ServicesBaseUri, "getAccountGameData").AbsoluteUri;
        }
    }

    public IEnumerator Process()
    {
        HashedWWWForm form = new HashedWWWForm();
        // Plain concatenation, so an Id of 42 yields "com.example.tienlen/42".
        form.AddField("id", "com.example.tienlen/" + VALRIVIAAccountSettings.Id);

        WWW www = form.GetWWW(ServiceUri);

        yield return www;

        if (www.error == null)
        {
            try
            {
                PsonObject response = new Pson().Decode(www.text);
                this.success = response["success"].BoolValue;
                this.message = response["message"].StringValue;

                if (this.Success)
                {
                    // HasGameData is read only from successful replies, and GameDataJson stays
                    // null whenever it is false.
                    this.hasGameData = response["hasGameData"].BoolValue;
                    if (this.hasGameData)
                    {
                        this.gameDataJson = response["data"].StringValue;
                    }
                }
            }
            catch (Exception ex)
            {
                // Resets success even when the exception comes from reading data after a reply
                // that reported success.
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

    public string GameDataJson
    {
        get { return this.gameDataJson; }
    }

    public bool HasGameData
    {
        get { return this.hasGameData; }
    }
}
