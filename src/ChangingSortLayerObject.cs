/*
 * Registers its SpriteRenderer, with yOffset as the sorting offset, in the scene's
 * ChangingSortingLayers while enabled, and unregisters it on disable, destroy or FixSortingLayer,
 * which leaves its current effects layer fixed.
 */
using UnityEngine;

public class ChangingSortLayerObject : MonoBehaviour 
{
    public float yOffset;

    ChangingSortingLayers chSortLayers;
    SpriteRenderer spriteRend;

    void Awake ()
    {
        spriteRend = GetComponent<SpriteRenderer>();
        chSortLayers = FindObjectOfType<ChangingSortingLayers>();
    }

    void OnEnable()
    {
        chSortLayers.sprites.Add(spriteRend, yOffset);
    }

    void OnDestroy()
    {
        chSortLayers.sprites.Remove(spriteRend);
    }

    void OnDisable()
    {
        chSortLayers.sprites.Remove(spriteRend);
    }

    public void FixSortingLayer()
    {
        chSortLayers.sprites.Remove(spriteRend);
    }
}
