/*
 * When pressed, sends the local hand's selected cards to CurrentNetworkGameState, but only on the
 * local player's turn while the game state is Start; otherwise it only logs.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUI_PlayHand : PSBase_Button
{
    protected override void PSOnButtonPressed()
    {

        if (CurrentNetworkGameState.IsLocalPlayerCurrentPlayer && GameState.Instance.Current == GameStateTypes.Start)
        {
            List<Card> cards = GUI_LocalHand.Instance.GetSelectedCards();
            CurrentNetworkGameState.PlayHand(cards);
        }
        else
        {
            Debug.Log("Not your turn");
        }

    }
}
