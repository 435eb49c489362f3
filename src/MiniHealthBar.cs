/*
 * Shows hearts as normal or broken sprites: UpdateHB breaks every heart from index curHealths
 * onward, clamping negatives to 0, while only ResetHB restores them.
 */
using UnityEngine;

public class MiniHealthBar : MonoBehaviour
{
    public Sprite normalHeart;
    public Sprite brokenHeart;

    public int maxHealths = 3;
    public SpriteRenderer[] healthSprites = new SpriteRenderer[3];

    public void UpdateHB(int curHealths)
    {
        int firstBrokenIdx = curHealths >= 0 ? curHealths : 0;
        for (int i = firstBrokenIdx; i < healthSprites.Length; i++)
        {
            healthSprites[i].sprite = brokenHeart;
        }
    }

    public void ResetHB()
    {
        for (int i = 0; i < healthSprites.Length; i++)
        {
            healthSprites[i].sprite = normalHeart;
        }
    }
}
