/*
 * Runs the title screen's opening sequence unless the title was loaded as a rematch. It hides the
 * title menu behind a wait indicator and waits for GUI_RequiredVersion. It then routes to the
 * login screen, or waits for the account, achievements and connection before revealing the title
 * menu and a username label. The rematch flag is copied from GameState in Awake and checked in
 * Start, and editor and device builds follow separate branches with the same wait condition.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUI_WelcomeScreen : MonoBehaviour {
    public TextMesh WelcomeMessage;

    private bool IsTitleScreenRematch;

    private void Awake() {
        IsTitleScreenRematch = GameState.IsTitleScreenRematch;
    }

    private void Start() {
        if (!IsTitleScreenRematch) {
            StartCoroutine(ShowWelcomeMessage());
        }
    }

    private IEnumerator ShowWelcomeMessage() {
        // The title menu is hidden instantly so it does not show before the wait indicator
        // appears.
        GUI_TitleScreenController.Instance.HideScreenForwardInstant(GUI_TitleScreenController.Instance.TitleScreenParent);
        GUI_TitleScreenController.Instance.WaitIndicatorStart();
        GUI_TitleScreenController.Instance.ShowScreenForward(GUI_TitleScreenController.Instance.WaitIndicatorParent);
        yield return new WaitForSeconds(0.3f);

        //Delay whole thing so the control panel has a chance to load before
        while (!GUI_RequiredVersion.IsReady) {
            yield return new WaitForSeconds(0.2f);
        }

        if (Application.isEditor) {
            //MANAGE LOGOUT
            if (!VALRIVIAAccountSettings.IsLoaded) {
                GUI_TitleScreenController.Instance.HideScreenBackward(GUI_TitleScreenController.Instance.WaitIndicatorParent);
                GUI_TitleScreenController.Instance.WaitIndicatorStop();
                yield return new WaitForSeconds(0.3f);
                GUI_TitleScreenController.Instance.ShowScreenForward(GUI_TitleScreenController.Instance.LoginScreenParent);
            }

            //Wait for everything to load
            while (!VALRIVIAAccountSettings.IsLoaded || !AchievementsManager.IsLoaded || !CheckConnection.HasConnection) {
                yield return new WaitForSeconds(1f);
            }

            yield return new WaitForSeconds(0.3f);
            // The username label slides to local y 10 over half a second.
            if (WelcomeMessage != null) {
                WelcomeMessage.text = "Username: " + VALRIVIAAccountSettings.UserName;
                iTween.MoveTo(WelcomeMessage.gameObject, iTween.Hash("y", 10f, "time", 0.5f, "islocal", true));
            }

            // The title appears 0.3 s after the indicator starts hiding.
            GUI_TitleScreenController.Instance.HideScreenBackward(GUI_TitleScreenController.Instance.WaitIndicatorParent);
            GUI_TitleScreenController.Instance.WaitIndicatorStop();
            yield return new WaitForSeconds(0.3f);
            GUI_TitleScreenController.Instance.ShowScreenBackward(GUI_TitleScreenController.Instance.TitleScreenParent);
            yield return new WaitForSeconds(0.3f);
        } else {
            //MANAGE LOGOUT
            if (!VALRIVIAAccountSettings.IsLoaded) {
                GUI_TitleScreenController.Instance.HideScreenBackward(GUI_TitleScreenController.Instance.WaitIndicatorParent);
                GUI_TitleScreenController.Instance.WaitIndicatorStop();
                yield return new WaitForSeconds(0.3f);
                GUI_TitleScreenController.Instance.ShowScreenForward(GUI_TitleScreenController.Instance.LoginScreenParent);
                yield return new WaitForSeconds(0.3f);

                //Wait for everything to load
                while (!VALRIVIAAccountSettings.IsLoaded || !AchievementsManager.IsLoaded || !CheckConnection.HasConnection) {
                    yield return new WaitForSeconds(1f);
                }
                GUI_TitleScreenController.Instance.ShowScreenBackward(GUI_TitleScreenController.Instance.TitleScreenParent);
                yield return new WaitForSeconds(0.3f);
            } else {
                //Wait for everything to load
                while (!VALRIVIAAccountSettings.IsLoaded || !AchievementsManager.IsLoaded || !CheckConnection.HasConnection) {
                    yield return new WaitForSeconds(1f);
                }
                GUI_TitleScreenController.Instance.HideScreenBackward(GUI_TitleScreenController.Instance.WaitIndicatorParent);
                GUI_TitleScreenController.Instance.WaitIndicatorStop();
                yield return new WaitForSeconds(0.3f);
                GUI_TitleScreenController.Instance.ShowScreenBackward(GUI_TitleScreenController.Instance.TitleScreenParent);
                yield return new WaitForSeconds(0.3f);
            }
            // Only the device branch sets IsLoggedIn, and there the label is shown only for a
            // non-empty user name.
            VALRIVIAAccountSettings.IsLoggedIn = true;
            if (!VALRIVIAAccountSettings.UserName.Equals(string.Empty)) {
                WelcomeMessage.text = "Username: " + VALRIVIAAccountSettings.UserName;
                iTween.MoveTo(WelcomeMessage.gameObject, iTween.Hash("y", 10f, "time", 0.5f, "islocal", true));
            }
        }
    }
}
