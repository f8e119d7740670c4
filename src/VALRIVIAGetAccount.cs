/*
 * Looks up an account either by numeric id or by email, and both paths feed the same response
 * handling in ProcessResult. The id lookup posts a plain form, while the email lookup uses the
 * hashed form and also sends this device's identifier. Results stay in fields that are read
 * through properties after the coroutine ends. The fields are never reset, so reusing one instance
 * after a failed request still shows the earlier values.
 */
using UnityEngine;
using System;
using System.Collections;

public class VALRIVIAGetAccount
{
    private bool success;
    private bool exists;
    private bool isDeviceValidated;
    private AccountInfo account;
    private string message = "Internet connection problem.";

    private string ServiceUriEmail
    {
        get
        {
            return new Uri(VALRIVIAConstants.ServicesBaseUri, "getAccountByEmail").AbsoluteUri;
        }
    }

    private string ServiceUriId
    {
        get
        {
            return new Uri(VALRIVIAConstants.ServicesBaseUri, "getAccountById").AbsoluteUri;
        }
    }

    public IEnumerator Process(long accountId)
    {
        WWWForm form = new WWWForm();
        form.AddField("accountId", accountId.ToString());

        // Built with a plain WWW rather than HashedWWWForm.GetWWW, so this request carries no
        // device identifier.
        WWW www = new WWW(ServiceUriId, form);

        yield return www;

        this.ProcessResult(www);
    }

    public IEnumerator Process(string email)
    {
        HashedWWWForm form = new HashedWWWForm();
        form.AddField("email", email);
        form.AddField("deviceId", SystemInfo.deviceUniqueIdentifier);

        WWW www = form.GetWWW(ServiceUriEmail);

        yield return www;

        this.ProcessResult(www);
    }

    private void ProcessResult(WWW www)
    {
        if (www.error == null)
        {
            try
            {
                PsonObject response = new Pson().Decode(www.text);
                this.success = response["success"].BoolValue;
                this.message = response["message"].StringValue;

                // Read before the success check, so every decoded reply sets these two flags.
                this.exists = response["exists"].BoolValue;
                this.isDeviceValidated = response["isDeviceValidated"].BoolValue;

                // Account stays null unless the reply both succeeded and reported an existing
                // account.
                if (this.Success && this.Exists)
                {
                    this.account = new AccountInfo
                    {
                        Id = response["account"]["id"].LongValue,
                        UserName = response["account"]["userName"].StringValue,
                        Email = response["account"]["email"].StringValue
                    };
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

    public bool Exists
    {
        get { return this.exists; }
    }

    public bool IsDeviceValidated
    {
        get { return this.isDeviceValidated; }
    }

    public string Message
    {
        get { return this.message; }
    }

    public bool Success
    {
        get { return this.success; }
    }

    public AccountInfo Account
    {
        get { return this.account; }
    }

    public class AccountInfo
    {
        public long Id;
        public string UserName;
        public string Email;
    }
}
