using UnityEngine;

/// <summary>
/// A button: a press released on the same object calls PSOnButtonPressed.
/// </summary>
public abstract class PSBase_Button : PSBase {
	// Buttons that need to start something override this and call it first.
	protected virtual void Start() {
	}

	protected void OnMouseUpAsButton() {
		PSOnButtonPressed();
	}

	protected abstract void PSOnButtonPressed();
}
