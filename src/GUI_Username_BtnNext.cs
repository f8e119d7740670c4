using UnityEngine;
using System.Collections;

/// <summary>
/// Creates an account from the e-mail entered at login and the chosen user name.
/// </summary>
public class GUI_Username_BtnNext : PSBase_Button
{
	protected override void PSOnButtonPressed()
	{
		StartCoroutine(CreateAccount());
	}

	IEnumerator CreateAccount()
	{
		// Hide user name screen
		GUI_TitleScreenController.Instance.HideScreenForwardForAlertBox(GUI_TitleScreenController.Instance.ChooseUserNameParent);

		// Show "Trying to connect" screen
		GUI_TitleScreenController.Instance.ShowScreenForward(GUI_TitleScreenController.Instance.WaitIndicatorParent);
		GUI_TitleScreenController.Instance.WaitIndicatorStart();

		// Wait a moment for screens to transition
		yield return new WaitForSeconds(0.3f);

		// Create account
		VALRIVIACreateAccount createAccount = new VALRIVIACreateAccount();
		// Both values come from the shared input controller, so the login e-mail field must still
		// hold the address.
		yield return StartCoroutine(createAccount.Process(GUI_InputFieldController.Instance.userInputLoginEmail, GUI_InputFieldController.Instance.userInputLoginUsername));

		if (createAccount.Success)
		{
			// Get account Id
			VALRIVIAAccountSettings.Id = createAccount.AccountId;
			VALRIVIAAccountSettings.Email = createAccount.AccountEmail;
			VALRIVIAAccountSettings.UserName = createAccount.AccountUserName;

			// Wait for account settings to be loaded
			while(!VALRIVIAAccountSettings.IsLoaded || !AchievementsManager.IsLoaded || !CheckConnection.HasConnection)
			{
				yield return new WaitForSeconds(1);
			}
			
			// Hide Wait Indicator
			GUI_TitleScreenController.Instance.HideScreenBackward(GUI_TitleScreenController.Instance.WaitIndicatorParent);
			GUI_TitleScreenController.Instance.WaitIndicatorStop();
			
			// Wait for screens to transition
			yield return new WaitForSeconds(0.3f);
			
			// Show Title screen
			GUI_TitleScreenController.Instance.ShowScreenBackward(GUI_TitleScreenController.Instance.TitleScreenParent);

			// Wait for screens to transition
			yield return new WaitForSeconds(0.3f);
			// Set only after the title screen has finished its transition.
			VALRIVIAAccountSettings.IsLoggedIn = true;
		}
		else
		{
			// Hide Wait Indicator
            GUI_TitleScreenController.Instance.HideScreenBackward(GUI_TitleScreenController.Instance.WaitIndicatorParent);
			GUI_TitleScreenController.Instance.WaitIndicatorStop();
			
			// Wait for screens to transition
			yield return new WaitForSeconds(0.3f);
			
			// Set text
			GUI_TitleScreenController.Instance.AlertTitle.text = "Try Again";
			// On failure the server's message is shown, and the user-name screen stays hidden
			// behind the alert.
			GUI_TitleScreenController.Instance.AlertMsg.text = createAccount.Message;
			GUI_TitleScreenController.Instance.ShowScreenForward(GUI_TitleScreenController.Instance.AlertboxParent);
			
			// Wait for screens to transition
			yield return new WaitForSeconds(0.3f);
		}
	}
}
