/*
 * Keeps a list of inactive copies of each configured entry's prefab and lends them out by entry
 * index. Start creates pooledAmount copies per entry. GetPooledObject returns the first inactive
 * copy or, for a growing entry, makes one more. A copy goes back by being deactivated through
 * DestroyPooledObject, which also resets an animated sprite to its first frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPoolerSimple : MonoBehaviour
{
    public List<PooledElement> pooledElements = new List<PooledElement>();

    /// <summary>
    /// Counts the copies added after Start for each entry, in the same order as pooledElements.
    /// </summary>
    int[] grownAmounts;

    void Start()
    {
        grownAmounts = new int[pooledElements.Count];

        for (int i = 0; i < pooledElements.Count; i++)
        {
            PooledElement element = pooledElements[i];
            element.pooledObjectsList = new List<GameObject>();
            element.pooledObjectsSpriteRendererList = new List<SpriteRenderer>();

            if (element.pooledObject != null)
            {
                if (element.isAnimatedSprite)
                {
                    element.firstFrame = element.pooledObject.GetComponent<SpriteRenderer>().sprite;
                }
                for (int j = 0; j < element.pooledAmount; j++)
                {
                    AddPooledObject(element);
                }
            }
            // PooledElement is a struct and element is a copy, so writing it back keeps the new
            // lists and firstFrame.
            pooledElements[i] = element;
        }
    }

    GameObject AddPooledObject(PooledElement element)
    {
        GameObject ob = Instantiate(element.pooledObject);
        if (element.isUIObject)
        {
            ob.transform.SetParent(FindObjectOfType<Canvas>().transform, false);
        }
        else
        {
            ob.transform.SetParent(transform);
        }
        ob.SetActive(false);

        element.pooledObjectsList.Add(ob);
        if (element.isAnimatedSprite)
        {
            element.pooledObjectsSpriteRendererList.Add(ob.GetComponent<SpriteRenderer>());
        }
        return ob;
    }

    public GameObject GetPooledObject(int idx)
    {
        PooledElement element = pooledElements[idx];

        foreach (GameObject ob in element.pooledObjectsList)
        {
            if (!ob.activeSelf)
            {
                return ob;
            }
        }

        // With pooledAmount 5 and maxGrowAmount 200, an entry holds at most 205 copies; past that,
        // or when growth is off, null is returned.
        if (element.isPoolGrow && grownAmounts[idx] < element.maxGrowAmount)
        {
            grownAmounts[idx]++;
            return AddPooledObject(element);
        }
        return null;
    }

    public void DestroyPooledObject(GameObject ob)
    {
        ob.SetActive(false);

        foreach (PooledElement element in pooledElements)
        {
            int i = element.pooledObjectsList.IndexOf(ob);
            // For animated entries both lists grow together, so an index in one finds the matching
            // renderer in the other.
            if (i >= 0 && element.isAnimatedSprite)
            {
                element.pooledObjectsSpriteRendererList[i].sprite = element.firstFrame;
            }
        }
    }

    public void DestroyAllBossSkillElements()
    {
        foreach (PooledElement element in pooledElements)
        {
            if (element.isSkillElement)
            {
                foreach (GameObject ob in element.pooledObjectsList)
                {
                    if (ob.activeSelf)
                    {
                        DestroyPooledObject(ob);
                    }
                }
            }
        }
    }
}
