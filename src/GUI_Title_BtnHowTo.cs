/*
 * Opens the external instructions page in the system browser when pressed.
 */
using UnityEngine;

public class GUI_Title_BtnHowTo : PSBase_Button {
    protected override void PSOnButtonPressed() {
        Application.OpenURL("http://game.example/instructions.php");
    }
}
