// Stands in for CNAbstractController of the CN Controls package: it captures a touch that starts on the
// control and, while the touch moves, hands its position to TweakControl; on release the axes go to zero.
using System;
using UnityEngine;

/// <summary>
/// Subclasses poll TweakIfNeeded, which holds one finger, captured only as a touch begins within
/// TouchZoneRadius pixels (100 px, screen height 1000, orthographic size 5 gives 1 world unit), and
/// also returns true when that finger lifts.
/// </summary>
public abstract class CNAbstractController : MonoBehaviour
{
    public float TouchZoneRadius = 100f;

    public Vector2 CurrentAxisValues { get; set; }
    public event Action<Vector3, CNAbstractController> ControllerMovedEvent;

    int capturedFinger = -1;
    Vector2 lastPosition;

    public Camera ParentCamera
    {
        get
        {
            Camera cam = GetComponentInParent<Camera>();
            return cam != null ? cam : Camera.main;
        }
    }

    protected bool IsTouchCaptured(out Touch capturedTouch)
    {
        foreach (Touch touch in Input.touches)
        {
            if (touch.fingerId == capturedFinger)
            {
                capturedTouch = touch;
                return true;
            }
        }
        capturedTouch = default(Touch);
        return false;
    }

    // True when a captured touch moved this frame and TweakControl took it.
    protected bool TweakIfNeeded()
    {
        Touch touch;
        if (IsTouchCaptured(out touch))
        {
            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                Release();
                return true;
            }
            if (touch.position != lastPosition)
            {
                lastPosition = touch.position;
                TweakControl(touch.position);
                return true;
            }
            return false;
        }
        if (capturedFinger >= 0)
        {
            Release();
        }
        foreach (Touch t in Input.touches)
        {
            if (t.phase == TouchPhase.Began && IsOnControl(t.position))
            {
                capturedFinger = t.fingerId;
                lastPosition = t.position;
                break;
            }
        }
        return false;
    }

    bool IsOnControl(Vector2 screenPosition)
    {
        Vector3 world = ParentCamera.ScreenToWorldPoint(screenPosition);
        float radius = TouchZoneRadius / Screen.height * 2f * ParentCamera.orthographicSize;
        return Vector2.Distance(world, transform.position) <= radius;
    }

    void Release()
    {
        capturedFinger = -1;
        CurrentAxisValues = Vector2.zero;
    }

    protected abstract void TweakControl(Vector2 touchPosition);

    protected void OnControllerMoved(Vector3 input)
    {
        if (ControllerMovedEvent != null)
        {
            ControllerMovedEvent(input, this);
        }
    }
}
