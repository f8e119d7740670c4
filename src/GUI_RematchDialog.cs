/*
 * Waits for the Rematch state, then after three more seconds flags the title screen as a rematch.
 * It then gives the alert window's OK button a collider and a match-over handler, and shows the
 * alert with a match-over message.
 */
using UnityEngine;
using System.Collections;

public class GUI_RematchDialog : MonoBehaviour
{


    IEnumerator Start()
    {
        yield return StartCoroutine(GameState.Instance.WaitFor(GameStateTypes.Rematch));

        yield return new WaitForSeconds(3);

        GameState.IsTitleScreenRematch = true;

        GameObject button = GameObject.Find("AlertWindowBtnOK");
        button.AddComponent(typeof(BoxCollider));
        button.AddComponent(typeof(GUI_MatchOver_BtnOK));


        GUI_TitleScreenController.Instance.AlertMsg.text = "Match is over!";
        GUI_TitleScreenController.Instance.AlertTitle.text = string.Empty;
        GUI_TitleScreenController.Instance.ShowScreenForward(GUI_TitleScreenController.Instance.AlertboxParent);
        yield return new WaitForSeconds(0.3f);
    }

}
