/*
 * Uploads a game state string with its sequence number and records the server's success flag,
 * message and returned game id. Callers run Process as a coroutine and read the properties
 * afterward. On a transport error nothing is decoded and Success stays false.
 */
using UnityEngine;
using System;
using System.Collections;

public class VALRIVIACreateGameState
{
    private bool success;
    private long gameId;
    private string message = "Internet connection problem.";

    private string ServiceUri
    {
        get
        {
            return new Uri(VALRIVIAConstants.ServicesBaseUri, "createGameState").AbsoluteUri;
        }
    }

    public IEnumerator Process(long sequenceId, string gameState)
    {
        HashedWWWForm form = new HashedWWWForm();
        form.AddField("gameState", gameState);
        form.AddField("sequenceId", sequenceId.ToString());

        WWW www = form.GetWWW(ServiceUri);

        yield return www;

        if (www.error == null)
        {
            try
            {
                PsonObject response = new Pson().Decode(www.text);
                this.success = response["success"].BoolValue;
                this.message = response["message"].StringValue;
                // Unlike the success-gated reads in the other requests, gameId is read from every
                // decoded reply.
                this.gameId = response["gameId"].LongValue;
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

    public long GameId
    {
        get { return this.gameId; }
    }
}
