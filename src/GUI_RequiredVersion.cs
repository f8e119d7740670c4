/*
 * Fetches a required version in a coroutine at start and compares it with the built-in version. If
 * ours is at least the required one, it sets the static ready flag; otherwise it swaps the wait
 * indicator for an update alert.
 */
using UnityEngine;
using System.Collections;

public class GUI_RequiredVersion : MonoBehaviour {

	private int CurrentVersion = 1;

	/// <summary>
	/// Stays false when an update is required.
	/// </summary>
	public static bool IsReady = false; 

	// Use this for initialization
	private IEnumerator Start () {

		VALRIVIAGetRequiredVersion requiredVersion = new VALRIVIAGetRequiredVersion();
		yield return StartCoroutine(requiredVersion.Process());
		// Equal versions pass, so required 1 against current 1 sets ready, while required 2 shows
		// the alert.
		if (requiredVersion.RequiredVersion <= CurrentVersion) {
			IsReady = true;
		} else {
			GUI_TitleScreenController.Instance.HideScreenBackward (GUI_TitleScreenController.Instance.WaitIndicatorParent);
			GUI_TitleScreenController.Instance.WaitIndicatorStop();
			GUI_TitleScreenController.Instance.AlertMsg.text = "You must get the latest\nfree update from\nthe App Store to play";
			GUI_TitleScreenController.Instance.AlertTitle.text = "Major Update!";

			GUI_TitleScreenController.Instance.ShowScreenForward (GUI_TitleScreenController.Instance.AlertboxParent);
			GUI_TitleScreenGenerateButtons.Instance.btnAlertOK.transform.localPosition = new Vector3 (1000.0f, 1000.0f, 1000.0f);
		}
	}


}
