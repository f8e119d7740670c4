using UnityEngine;

/// <summary>
/// A button set up from code: when pressed it sends OnButtonPressedMessage to the object of
/// OnButtonPressedTarget.
/// </summary>
public class PSButton : PSBase_Button {
	public MonoBehaviour OnButtonPressedTarget;
	public string OnButtonPressedMessage;

	// Rows drawn by PCamera into a render texture shown on PRenderTexturePlate, which
	// PRenderTexturePlateCamera sees.
	public GameObject PRenderTexturePlate;
	public Camera PRenderTexturePlateCamera;
	public Camera PCamera;
	public bool PRenderTextureMappingEnabled = false;

	protected override void PSOnButtonPressed() {
		if (OnButtonPressedTarget != null && !string.IsNullOrEmpty(OnButtonPressedMessage)) {
			OnButtonPressedTarget.gameObject.SendMessage(OnButtonPressedMessage);
		} else {
			Debug.LogWarning(name + " has no target for its press");
		}
	}
}
