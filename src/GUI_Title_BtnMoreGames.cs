/*
 * Opens an external store page through Application.OpenURL when pressed.
 */
using UnityEngine;

public class GUI_Title_BtnMoreGames : PSBase_Button {
    protected override void PSOnButtonPressed() {
        Application.OpenURL("itms-apps://itunes.com/apps/examplestudio");
    }
}
