/*
 * Chooses sprite sorting layers each frame from vertical position. The boss and player go to the
 * Characters Back and Front layers according to which stands higher, and their offset Y values
 * become an upper and a lower bound. Every registered effect sprite is then put behind, between or
 * in front of the two characters by comparing its own offset Y with those bounds. Sprites enter
 * and leave the dictionary through ChangingSortLayerObject. SortPooledObjectsWithinOneLayer
 * separately orders active pooled objects inside one layer.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ChangingSortingLayers : MonoBehaviour 
{
    /// <summary>
    /// Maps each registered sprite to the Y offset added to its position before comparing it with
    /// the character bounds.
    /// </summary>
    public Dictionary<SpriteRenderer, float> sprites;

    public Transform boss;
    public Transform player;
    public SpriteRenderer bossSpriteRend;
    public SpriteRenderer playerSpriteRend;
    public GameManager gameManager;
    public float bossYOffset;
    public float playerYOffset;

    /// <summary>
    /// Offset Y of the higher and the lower character, recomputed each frame while the player is
    /// alive.
    /// </summary>
    float greaterPosY;
    float lowerPosY;

    float curSpritePosY;

    ObjectPoolerSimple poolManager;

    void Awake()
    {
        bossSpriteRend = boss.GetComponent<SpriteRenderer>();
        playerSpriteRend = player.GetComponent<SpriteRenderer>();

        gameManager = FindObjectOfType<GameManager>();
        poolManager = FindObjectOfType<ObjectPoolerSimple>();

        sprites = new Dictionary<SpriteRenderer, float>(20);
    }

	void Update ()
    {
        // While the player is dead the bounds are not recomputed, so effect sprites keep being
        // sorted against the last live positions.
        if (gameManager.playerDead)
        {
            playerSpriteRend.sortingLayerName = "Player Skeleton";
        }            
        else if (boss.position.y > player.position.y)
        {
            greaterPosY = boss.position.y + bossYOffset;
            lowerPosY = player.position.y + playerYOffset;

            // Layer names are written only when the order flips, not every frame.
            if (bossSpriteRend.sortingLayerName != "Characters Back")
            {
                bossSpriteRend.sortingLayerName = "Characters Back";
                playerSpriteRend.sortingLayerName = "Characters Front";
            }
                
        }
        else
        {
            lowerPosY = boss.position.y + bossYOffset;
            greaterPosY =  player.position.y + playerYOffset;

            if (bossSpriteRend.sortingLayerName != "Characters Front")
            {
                bossSpriteRend.sortingLayerName = "Characters Front";
                playerSpriteRend.sortingLayerName = "Characters Back";
            }
        }

        // SPRITES

        for (int i = 0; i < sprites.Count; i++)
        {
            // Example: boss at 2 with offset 0.5 gives 2.5, player at 0 with offset 0.3 gives 0.3;
            // a sprite at 3 goes to Effects Back, one at 1 to Effects Middle, one at -1 to Effects
            // Front.
            curSpritePosY = sprites.ElementAt(i).Key.transform.position.y
                                            + sprites.ElementAt(i).Value;

            if (curSpritePosY > greaterPosY)
            {
                if (sprites.ElementAt(i).Key.sortingLayerName != "Effects Back")
                {
                    sprites.ElementAt(i).Key.sortingLayerName = "Effects Back";
                }
            }
            else if (curSpritePosY < lowerPosY)
            {
                if (sprites.ElementAt(i).Key.sortingLayerName != "Effects Front")
                {
                    sprites.ElementAt(i).Key.sortingLayerName = "Effects Front";

                }
            }
            else
            {
                if (sprites.ElementAt(i).Key.sortingLayerName != "Effects Middle")
                {
                    sprites.ElementAt(i).Key.sortingLayerName = "Effects Middle";
                }
            }
        }
	}

    /// <summary>
    /// Collects the active objects of pool slot idxFromPool sorted by ascending Y and gives them
    /// consecutive sortingOrder values starting at orderLimit.
    /// </summary>
    public void SortPooledObjectsWithinOneLayer(int idxFromPool, bool maxOrMinOrderLimit, int orderLimit,
        bool spriteRendInFirstChild = false, bool spriteRendInFirstChildFirstChild = false)
    {
        SpriteRenderer[] spriteRenders;

        if (!spriteRendInFirstChild)
        {
            spriteRenders
               = poolManager.pooledElements[idxFromPool].pooledObjectsList
                                                                .Where(n => n.activeSelf)
                                                                .OrderBy(n => n.transform.position.y)
                                                                .Select(n => n.GetComponent<SpriteRenderer>()).ToArray();
        }
        else if (spriteRendInFirstChildFirstChild)
        {
            // The nested-child flag has an effect only when spriteRendInFirstChild is also true;
            // the renderer is then read from the first child of the first child.
            spriteRenders
               = poolManager.pooledElements[idxFromPool].pooledObjectsList
                                                                .Where(n => n.activeSelf)
                                                                .OrderBy(n => n.transform.position.y)
                                                                .Select(n => n.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>()).ToArray();
        }
        else
        {
            spriteRenders
               = poolManager.pooledElements[idxFromPool].pooledObjectsList
                                                                .Where(n => n.activeSelf)
                                                                .OrderBy(n => n.transform.position.y)
                                                                .Select(n => n.transform.GetChild(0).GetComponent<SpriteRenderer>()).ToArray();
        }
        

        // True counts down: objects at Y -1, 0 and 2 with orderLimit 10 get 10, 9 and 8, so the
        // lowest one draws on top; false counts up, giving 10, 11 and 12.
        if (maxOrMinOrderLimit)
        {
            for (int i = 0; i < spriteRenders.Length; i++)
            {
                spriteRenders[i].sortingOrder = orderLimit - i;
            }
        }
        else
        {
            for (int i = 0; i < spriteRenders.Length; i++)
            {
                spriteRenders[i].sortingOrder = orderLimit + i;
            }
        }
    }
}
