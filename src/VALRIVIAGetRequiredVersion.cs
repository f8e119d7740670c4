using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Service client for getting the required version from the server.
/// </summary>
public class VALRIVIAGetRequiredVersion {

   // the end point to contact
   string ServiceUri {
      // This resolves against BaseUri, not ServicesBaseUri as the game state call does.
      get { return new Uri(VALRIVIAConstants.BaseUri, "requiredVersion/tienLen").AbsoluteUri; }
   }

   // this method is pumped through IEnumerator; be carefull not to throw any exceptions!
   public IEnumerator Process() {
      WWW www = new WWW(ServiceUri);
      yield return www;
      if (www.error == null) {
         try {
            // get the server response
            RequiredVersion = Int32.Parse(www.text);

         } catch (Exception) {
         }
      }
   }

   //////////////////////////////////////////////////
   /// fields
   //////////////////////////////////////////////////

   /**
    * Version that the server expects, as iOS build number.
    */
   public int RequiredVersion;
}
