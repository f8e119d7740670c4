/*
 * Removes the player in seat SlotID, then resets that slot's status, name and buttons at once
 * instead of waiting for the waiting room's polling loops.
 */
using UnityEngine;

public class GUI_WaitingRoomSlot_BtnDelete : PSBase_Button {
    public int SlotID;
	
    protected override void PSOnButtonPressed() {
        CurrentNetworkGameState.RemovePlayerAtSeat(SlotID);
        GUI_WaitingRoomController.Instance.SetPlayerStatus(WaitingRoomPlayerState.Empty, SlotID);
        GUI_WaitingRoomController.Instance.SetPlayerName("[Empty]", SlotID);
        GUI_WaitingRoomController.Instance.SetPlayerDeletable(false,SlotID);
    }
}
