/*
 * Posts the e-mail and this device's unique identifier as a hashed form to the
 * sendAccountDeviceValidationForEmail service. It waits for the reply in the caller's coroutine
 * and reads success and message from the reply's JSON.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Asks the service to mail the account of an e-mail a link that validates this device.
/// </summary>
public class VALRIVIASendAccountDeviceValidationForEmail
{
    private bool success;
    /// <summary>
    /// Left as is, with success false, when the request itself fails. A reply that cannot be read
    /// replaces it with the exception text.
    /// </summary>
    private string message = "Internet connection problem.";

    private string ServiceUri
    {
        get
        {
            return new Uri(VALRIVIAConstants.ServicesBaseUri, "sendAccountDeviceValidationForEmail").AbsoluteUri;
        }
    }

    public IEnumerator Process(string email)
    {
        HashedWWWForm form = new HashedWWWForm();
        form.AddField("email", email);
        form.AddField("deviceId", SystemInfo.deviceUniqueIdentifier);

        WWW www = form.GetWWW(ServiceUri);

        yield return www;

        // Only a completed request is parsed; a network error keeps the defaults.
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
