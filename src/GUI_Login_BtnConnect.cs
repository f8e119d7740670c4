using UnityEngine;
using System.Collections;

/// <summary>
/// Looks up the entered e-mail and takes one of four paths: log in, ask for device validation,
/// register, or show an error.
/// </summary>
public class GUI_Login_BtnConnect : PSBase_Button
{
	protected override void PSOnButtonPressed()
	{
		StartCoroutine(CheckEmail());
	}
	
	private IEnumerator CheckEmail()
	{
		// Hide Login screen, Show "Trying to connect" screen
		GUI_TitleScreenController.Instance.HideScreenBackwardForAlertBox(GUI_TitleScreenController.Instance.LoginScreenParent);
		GUI_TitleScreenController.Instance.ShowScreenForward(GUI_TitleScreenController.Instance.WaitIndicatorParent);
		GUI_TitleScreenController.Instance.WaitIndicatorStart();
		
		// Wait a moment for screens to transition
		yield return new WaitForSeconds(0.3f);
		
		// Test if e-mail exists
		VALRIVIAGetAccount getAccount = new VALRIVIAGetAccount();
		// Every branch below hides the wait indicator and waits 0.3 s before showing the next
		// screen, so transitions never overlap.
		yield return StartCoroutine(getAccount.Process(GUI_InputFieldController.Instance.userInputLoginEmail));
		
		if (getAccount.Success)
		{
			if (getAccount.Exists)
			{
				// An existing account needs both a validated device and a non-null Account.
				// Otherwise a validation e-mail is sent.
				if (getAccount.IsDeviceValidated && getAccount.Account != null)
				{
					// Set account settings
					VALRIVIAAccountSettings.Id= getAccount.Account.Id;
					VALRIVIAAccountSettings.Email = getAccount.Account.Email;
					VALRIVIAAccountSettings.UserName = getAccount.Account.UserName;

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

					// Mark as logged in
					VALRIVIAAccountSettings.IsLoggedIn = true;
				}
				else
				{
					// Ask for device validation
					VALRIVIASendAccountDeviceValidationForEmail validation = new VALRIVIASendAccountDeviceValidationForEmail();
					yield return StartCoroutine(validation.Process(GUI_InputFieldController.Instance.userInputLoginEmail));

					// Hide Wait Indicator
					GUI_TitleScreenController.Instance.HideScreenBackward(GUI_TitleScreenController.Instance.WaitIndicatorParent);
					GUI_TitleScreenController.Instance.WaitIndicatorStop();
					
					// Wait for screens to transition
					yield return new WaitForSeconds(0.3f);
					 
					// Set text
					GUI_TitleScreenController.Instance.AlertTitle.text = "Verify";
					// The wait indicator is already hidden, so the alert is the only screen shown.
					GUI_TitleScreenController.Instance.AlertMsg.text = "This is a new device for\nyour account.\nCheck your email to\nvalidate this device.";
					GUI_TitleScreenController.Instance.ShowScreenForward(GUI_TitleScreenController.Instance.AlertboxParent);
					
					// Wait for screens to transition
					yield return new WaitForSeconds(0.3f);
				}
			}
			else
			{
				// Hide Wait Indicator
				GUI_TitleScreenController.Instance.HideScreenBackward(GUI_TitleScreenController.Instance.WaitIndicatorParent);
				GUI_TitleScreenController.Instance.WaitIndicatorStop();
				
				// Wait for screens to transition
				yield return new WaitForSeconds(0.3f);
				
				// Show registration screen
				GUI_TitleScreenController.Instance.ShowScreenForward(GUI_TitleScreenController.Instance.ChooseUserNameParent);
				
				// Wait for screens to transition
				yield return new WaitForSeconds(0.3f);
			}
		}
		else
		{
			GUI_TitleScreenController.Instance.HideScreenBackward(GUI_TitleScreenController.Instance.WaitIndicatorParent);
			GUI_TitleScreenController.Instance.WaitIndicatorStop();
			
			// Wait for screens to transition
			yield return new WaitForSeconds(0.3f);
			
			// Set text
			GUI_TitleScreenController.Instance.AlertTitle.text = "Try Again";
			// The server's message is shown as it is.
			GUI_TitleScreenController.Instance.AlertMsg.text = getAccount.Message;
			GUI_TitleScreenController.Instance.ShowScreenForward(GUI_TitleScreenController.Instance.AlertboxParent);
			
			// Wait for screens to transition
			yield return new WaitForSeconds(0.3f);
		}
		
	}
}
