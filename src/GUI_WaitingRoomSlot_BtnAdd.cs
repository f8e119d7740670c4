/*
 * Slides the waiting room out backward and brings the user search screen in forward when pressed,
 * then waits 0.3 s before the coroutine ends.
 */
using UnityEngine;
using System.Collections;

public class GUI_WaitingRoomSlot_BtnAdd : PSBase_Button {
    public int SlotID;
	
    protected override void PSOnButtonPressed() {
        StartCoroutine(HandleButton());
    }
	
    private IEnumerator HandleButton() {
        GUI_TitleScreenController.Instance.HideScreenBackward(GUI_TitleScreenController.Instance.WaitingRoomParent);
        GUI_TitleScreenController.Instance.ShowScreenForward(GUI_TitleScreenController.Instance.SearchUserParent);
        yield return new WaitForSeconds(0.3f);
    }
}
