/*
 * Opens the external about page in the system browser when pressed.
 */
using UnityEngine;

public class GUI_Title_BtnAbout : PSBase_Button {
    protected override void PSOnButtonPressed() {
        Application.OpenURL("http://game.example/about.php");
    }
}
