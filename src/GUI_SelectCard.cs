/*
 * Toggles a card's selection when the pointer travels only a short way between the enter and exit
 * events. As in the drag handler, a static owner and frame number pick the card with the lower z
 * when colliders overlap.
 */
using UnityEngine;

public class GUI_SelectCard : PSBase
{
    public static GUI_SelectCard DragOwner;
    public static int DragOwnerFrame;
    public bool IsSelected;

    private float DragDistance;
    private Vector3 PrevMousePosition;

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
            DragDistance = 0f;
            PrevMousePosition = Input.mousePosition;
        }
    }

    protected override void PSOnColliderMouseDrag()
    {
        // Adds up the pointer's path length in pixels, not its net displacement, so a
        // back-and-forth wiggle still counts as movement.
        DragDistance += Vector3.Distance(PrevMousePosition, Input.mousePosition);
        PrevMousePosition = Input.mousePosition;
    }

    protected override void PSOnColliderMouseExit()
    {
        if (DragOwner == this)
        {
            // A path shorter than 2.5% of the screen width counts as a tap. On a 1280-pixel-wide
            // screen, anything under 32 pixels toggles the selection.
            if ((DragDistance / Screen.width) < 0.025f)
                IsSelected = !IsSelected;

            DragOwner = null;
        }
    }
}
