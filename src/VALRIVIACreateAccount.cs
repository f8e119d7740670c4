/*
 * Registers a new account by posting an email, user name and this device's identifier through a
 * hashed form, then exposes the decoded reply. Process is a coroutine, so callers must let it
 * finish before reading Success, Message or the account properties. If the request itself errors,
 * nothing is decoded and the fields keep their initial values: Success stays false and Message
 * keeps the connection text.
 */
using UnityEngine;
using System;
using System.Collections;

public class VALRIVIACreateAccount
{
    private bool success;
    private long accountId;
    /// <summary>
    /// Reported unchanged when the request errors, because only a decoded reply or an exception
    /// overwrites it.
    /// </summary>
    private string message = "Internet connection problem.";
    private string accountUserName = string.Empty;
    private string accountEmail = string.Empty;

    private string ServiceUri
    {
        get
        {
            return new Uri(VALRIVIAConstants.ServicesBaseUri, "createAccount").AbsoluteUri;
        }
    }

    public IEnumerator Process(string email, string userName)
    {
        HashedWWWForm form = new HashedWWWForm();
        form.AddField("email", email);
        form.AddField("deviceId", SystemInfo.deviceUniqueIdentifier);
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
                // Account fields are filled only on success, so a failed reply leaves them at zero
                // and empty strings.
                if (this.Success)
                {
                    this.accountId = response["account"]["id"].LongValue;
                    this.accountUserName = response["account"]["userName"].StringValue;
                    this.accountEmail = response["account"]["email"].StringValue;
                }
            }
            catch (Exception ex)
            {
                // Also catches a reply that reports success but whose account data can't be read,
                // turning it into a failure.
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

    public long AccountId
    {
        get { return this.accountId; }
    }

    public string AccountUserName
    {
        get { return this.accountUserName; }
    }

    public string AccountEmail
    {
        get { return this.accountEmail; }
    }
}
