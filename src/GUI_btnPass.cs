/*
 * Handles the pass button: the local player may pass only on their own turn, when the previous
 * play was someone else's and a previous hand round exists (id not -1). A pass adds the player to
 * PassedPlayerIds, advances the turn, counts a local pass and flags the state for sending;
 * otherwise a status message asks for a hand.
 */
using UnityEngine;

public class GUI_btnPass : PSBase_Button
{

	protected override void PSOnButtonPressed ()
	{
        Debug.Log("IsLocalPlayerCurrentPlayer "+CurrentNetworkGameState.IsLocalPlayerCurrentPlayer);
        Debug.Log("CurrentNetworkGameState.State.PrevPlayerId "+CurrentNetworkGameState.State.PrevPlayerId);
        Debug.Log("VALRIVIAAccountSettings.Id "+VALRIVIAAccountSettings.Id);
        Debug.Log("CurrentNetworkGameState.State.PrevHandRoundId "+CurrentNetworkGameState.State.PrevHandRoundId);

        if(CurrentNetworkGameState.IsLocalPlayerCurrentPlayer 
            && CurrentNetworkGameState.State.PrevPlayerId != VALRIVIAAccountSettings.Id
            && CurrentNetworkGameState.State.PrevHandRoundId != -1)
        {
            CurrentNetworkGameState.State.PassedPlayerIds.Add(VALRIVIAAccountSettings.Id);
            CurrentNetworkGameState.SetNextPlayer();
            CurrentNetworkGameState.State.LocalPasses += 1;
            CurrentNetworkGameState.MarkNeedsToSendUpdate();
            return;
        }
        else
        {
            GUI_StatusMessage.Instance.ShowMessage("You must play a hand.");
        }
	}
}
