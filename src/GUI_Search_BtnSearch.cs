/*
 * Searches accounts for the typed username behind a wait indicator. On success, the results, keyed
 * by account Id, go to GUI_FriendListCreate. The search screen is then shown again, or a not-found
 * alert if nothing matched. On failure, the service's message is shown in a Try Again alert.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class GUI_Search_BtnSearch : PSBase_Button
{
    protected override void PSOnButtonPressed()
    {
        StartCoroutine(HandleSearch());
    }

    private IEnumerator HandleSearch()
    {
        GUI_TitleScreenController.Instance.HideScreenForwardForAlertBox(GUI_TitleScreenController.Instance.SearchUserParent);
        GUI_TitleScreenController.Instance.ShowScreenForward(GUI_TitleScreenController.Instance.WaitIndicatorParent);
        GUI_TitleScreenController.Instance.WaitIndicatorStart();

        // Gives the screen transition 0.3 seconds before the request starts; the same pause
        // follows each later transition.
        yield return new WaitForSeconds(0.3f);

        VALRIVIASearchAccounts search = new VALRIVIASearchAccounts();
        // Process runs as a nested coroutine, so Success, Accounts and Message are read only after
        // it finishes.
        yield return StartCoroutine(search.Process(GUI_InputFieldController.Instance.userInputSearchUsername));

        if (search.Success)
        {
            Debug.Log("Search success");

            Dictionary<long, string> result = new Dictionary<long, string>();

            foreach (VALRIVIASearchAccounts.Account account in search.Accounts)
            {
                // Assigning by key means accounts that share an Id keep only the last user name.
                result[account.Id] = account.UserName;
            }

            GUI_FriendListCreate.Instance.SearchAccountResults = result;

            // The count is read back from GUI_FriendListCreate after the assignment, not from
            // search.Accounts.
            if (GUI_FriendListCreate.Instance.SearchAccountResultsCount == 0)
            {
                GUI_TitleScreenController.Instance.HideScreenBackward(GUI_TitleScreenController.Instance.WaitIndicatorParent);
                GUI_TitleScreenController.Instance.WaitIndicatorStop();
                
                yield return new WaitForSeconds(0.3f);

                GUI_TitleScreenController.Instance.AlertTitle.text = "Search";
                GUI_TitleScreenController.Instance.AlertMsg.text = "User not found";
                GUI_TitleScreenController.Instance.ShowScreenForward(GUI_TitleScreenController.Instance.AlertboxParent);

                yield return new WaitForSeconds(0.3f);
            }
            else
            {
                GUI_TitleScreenController.Instance.HideScreenBackward(GUI_TitleScreenController.Instance.WaitIndicatorParent);
                GUI_TitleScreenController.Instance.WaitIndicatorStop();

                GUI_TitleScreenController.Instance.ShowScreenBackward(GUI_TitleScreenController.Instance.SearchUserParent);

                yield return new WaitForSeconds(0.3f);
            }
        }
        else
        {
            GUI_TitleScreenController.Instance.HideScreenBackwardForAlertBox(GUI_TitleScreenController.Instance.WaitIndicatorParent);
            GUI_TitleScreenController.Instance.WaitIndicatorStop();
            
            yield return new WaitForSeconds(0.3f);

            Debug.Log(search.Message);

            // The search service's message is shown as it is.
            GUI_TitleScreenController.Instance.AlertTitle.text = "Try Again";
            GUI_TitleScreenController.Instance.AlertMsg.text = search.Message;
            GUI_TitleScreenController.Instance.ShowScreenForward(GUI_TitleScreenController.Instance.AlertboxParent);

            yield return new WaitForSeconds(0.3f);
        }
    }
}
