using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Service client for getting the NetworkGameState of a game from the server.
/// </summary>
public class VALRIVIAGetGameState {

   // this query was successful and result is ready to be read
   bool success;

   // the networkGameState being returned
   NetworkGameState networkGameState;

   // server returned message or client encountered message
   string message = "Internet connection problem.";

   // the end point to contact
   string ServiceUri {
      // The relative path resolves against ServicesBaseUri, and a base lacking a trailing slash
      // would have its last segment replaced.
      get { return new Uri(VALRIVIAConstants.ServicesBaseUri, "getGameState").AbsoluteUri; }
   }

   // this method is pumped through IEnumerator; be carefull not to throw any exceptions!
   public IEnumerator Process() {
      HashedWWWForm form = new HashedWWWForm();
      form.AddField("gameId", "" + CurrentNetworkGameState.State.GameId);

      WWW www = form.GetWWW(ServiceUri);
      yield return www;
      // On a network error nothing is assigned, so Success stays false and Message keeps the
      // default connection text.
      if (www.error == null) {
         try {
            // get the server response as Pson
            PsonObject response = new Pson().Decode(www.text);

            // unpack the stuff we get from the server
            success = response["success"].BoolValue;
            // Message is taken from the server even on failure, so it carries the server's reason
            // rather than the default.
            message = response["message"].StringValue;

            if (Success) {
               // Only built on success; otherwise NetworkGameState stays null or holds the result
               // of an earlier call.
               networkGameState = new NetworkGameState(response["gameState"]);
            }
         } catch (Exception ex) {
            // case of broken data, either from the server or blocking network
            success = false;
            // The full exception text replaces the server message, so callers see the parse
            // failure instead.
            message = ex.ToString();
            Debug.Log(Message);
         }
      }
   }

   //////////////////////////////////////////////////
   /// getters
   //////////////////////////////////////////////////

   /**
    * The status message from the server, or from the client if we have a problem.
    */
   public string Message {
      get { return message; }
   }

   /**
    * Returns true if the call to the server and reading the returned response was successful.
    */
   public bool Success {
      get { return success; }
   }

   /**
    * Returns the Network Game State of the game.
    */
   public NetworkGameState NetworkGameState {
      get { return networkGameState; }
   }
}
