/*
 * Drags a card horizontally with the pointer. A static owner and frame number pick one card when
 * several colliders are entered in the same frame, and the card with the lower world z wins.
 */
using UnityEngine;

public class GUI_DragCard : PSBase
{
    public static GUI_DragCard DragOwner;
    public static int DragOwnerFrame;
    public bool IsDragging;
    private Vector3 FingerDelta;

    void Start()
    {
        IsColliderMouseEventsEnabled = true;
    }

    protected override void PSOnColliderMouseEnter()
    {
        if (DragOwner == this)
            DragOwnerFrame = Time.frameCount;

        if ((DragOwner == null) ||
            ((DragOwner != null) && (DragOwner != this) && (DragOwnerFrame == Time.frameCount) && (PTransform.position.z < DragOwner.PTransform.position.z)))
        {
            DragOwner = this;
            DragOwnerFrame = Time.frameCount;
            // Keeps the offset between the card's screen position and the pointer, so dragging
            // holds the grab point instead of snapping the card to the pointer.
            FingerDelta = ScreenPosition - Input.mousePosition;
        }
    }

    protected override void PSOnColliderMouseDrag()
    {
        if (DragOwner == this)
        {
            IsDragging = true;

            Vector3 v = ScreenPosition;
            v.x = Input.mousePosition.x + FingerDelta.x;
            ScreenPosition = v;
        }
    }

    protected override void PSOnColliderMouseExit()
    {
        if (DragOwner == this)
        {

            IsDragging = false;
            DragOwner = null;
        }
    }
}
