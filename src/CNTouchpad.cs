/*
 * Turns a finger drag into a movement direction. Update records the touch's world position while a
 * touch is held. TweakControl, called from the base controller, takes the difference from that
 * stored point, optionally normalizes it, and publishes it as axis values and a move event. It
 * then advances the stored point.
 */
using UnityEngine;

public class CNTouchpad : CNAbstractController
{
    [SerializeField]
    [HideInInspector]
    private bool _isAlwaysNormalized = true;

    public bool IsAlwaysNormalized
    {
        get { return _isAlwaysNormalized; }
        set { _isAlwaysNormalized = value; }
    }

    public Vector3 PreviousPosition { get; set; }

    protected virtual void Update()
    {
        if (TweakIfNeeded())
            return;
        Touch touch;
        var isTouching = IsTouchCaptured(out touch);
        if (!isTouching)
            return;
        PreviousPosition = ParentCamera.ScreenToWorldPoint(touch.position);
        return;
    }

    protected override void TweakControl(Vector2 touchPosition)
    {
        var newPosition = ParentCamera.ScreenToWorldPoint(touchPosition);
        var diff = newPosition - PreviousPosition;
        // Normalizing keeps only the direction, so finger speed doesn't matter; a near-zero
        // difference stays zero.
        if (IsAlwaysNormalized)
            diff.Normalize();
        CurrentAxisValues = diff;
        OnControllerMoved(diff);
        PreviousPosition = newPosition;
    }
}
