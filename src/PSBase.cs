using UnityEngine;

/// <summary>
/// Base of the touchable scripts. With IsColliderMouseEventsEnabled set, a press, drag and
/// release on the object's collider arrive as PSOnColliderMouseEnter, Drag and Exit.
/// </summary>
public class PSBase : MonoBehaviour {
	public bool IsColliderMouseEventsEnabled = false;

	public Transform PTransform {
		get { return transform; }
	}

	/// <summary>
	/// The object's position in screen pixels through the main camera; z is the depth, kept when
	/// set.
	/// </summary>
	public Vector3 ScreenPosition {
		get { return Camera.main.WorldToScreenPoint(PTransform.position); }
		set { PTransform.position = Camera.main.ScreenToWorldPoint(value); }
	}

	protected void OnMouseDown() {
		if (IsColliderMouseEventsEnabled) {
			PSOnColliderMouseEnter();
		}
	}

	protected void OnMouseDrag() {
		if (IsColliderMouseEventsEnabled) {
			PSOnColliderMouseDrag();
		}
	}

	protected void OnMouseUp() {
		if (IsColliderMouseEventsEnabled) {
			PSOnColliderMouseExit();
		}
	}

	// Subclasses override the events they use; the others are ignored.
	protected virtual void PSOnColliderMouseEnter() {
	}

	protected virtual void PSOnColliderMouseDrag() {
	}

	protected virtual void PSOnColliderMouseExit() {
	}
}
