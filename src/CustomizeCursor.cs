/*
 * Sets the cursor to cursorTexture on Awake, with hotspot (4, 4).
 */
using UnityEngine;

public class CustomizeCursor : MonoBehaviour
{
    public Texture2D cursorTexture;

    private void Awake()
    {
        Cursor.SetCursor(cursorTexture, new Vector2(4, 4), CursorMode.Auto);
    }
}
