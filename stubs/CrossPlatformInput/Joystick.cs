// Stands in for the Joystick of Unity's Standard Assets: while enabled, a press and a drag of (dx, dy)
// pixels publish dx / MovementRange and dy / MovementRange, each held to -1..1, under its two axis names.
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.CrossPlatformInput
{
    public class Joystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        public int MovementRange = 100;
        public string horizontalAxisName = "Horizontal";
        public string verticalAxisName = "Vertical";

        Vector3 startPos;
        Vector2 pressPos;
        bool pressed;

        void Awake()
        {
            startPos = transform.localPosition;
        }

        void OnDisable()
        {
            ResetPositionAndImage();
        }

        public void OnPointerDown(PointerEventData data)
        {
            if (!enabled)
            {
                return;
            }
            pressed = true;
            pressPos = data.position;
        }

        public void OnDrag(PointerEventData data)
        {
            if (!enabled || !pressed)
            {
                return;
            }
            // The drag is measured from where the press began, so the knob moves relative to the
            // press point. Standard Assets' Joystick instead measures it from the knob's start
            // position and has an empty OnPointerDown.
            Vector2 delta = data.position - pressPos;
            float x = Mathf.Clamp(delta.x / MovementRange, -1f, 1f);
            float y = Mathf.Clamp(delta.y / MovementRange, -1f, 1f);
            transform.localPosition = startPos + new Vector3(x, y, 0) * MovementRange;
            Publish(x, y);
        }

        public void OnPointerUp(PointerEventData data)
        {
            ResetPositionAndImage();
        }

        public void ResetPositionAndImage()
        {
            pressed = false;
            transform.localPosition = startPos;
            Publish(0f, 0f);
        }

        void Publish(float x, float y)
        {
            CrossPlatformInputManager.SetAxis(horizontalAxisName, x);
            CrossPlatformInputManager.SetAxis(verticalAxisName, y);
        }
    }
}
