/*
 * Returns from the user search screen to whichever screen came before it. When that screen was the
 * new game invite, the network game state is cleared first.
 */
using UnityEngine;

public class GUI_Search_BtnBack : PSBase_Button
{
    protected override void PSOnButtonPressed()
    {
        if (GUI_TitleScreenController.Instance.PreviousScreenForeground == GUI_TitleScreenController.Instance.NewGameInviteParent)
        {
            CurrentNetworkGameState.Clear();
        }

            GUI_TitleScreenController.Instance.ShowScreenBackward(GUI_TitleScreenController.Instance.PreviousScreenForeground);
            GUI_TitleScreenController.Instance.HideScreenBackward(GUI_TitleScreenController.Instance.SearchUserParent);
    }
}
