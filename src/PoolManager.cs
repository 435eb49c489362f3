using System;
using UnityEngine;

public static class PoolManager
{
    private static PoolPart[] pools;                // Array of pools
    private static GameObject objectsParent;

    public static void Initialize(PoolPart[] newPools)
    {
        pools = newPools;                           // Save pools

        objectsParent = new GameObject();
        objectsParent.name = "Pool";                // Create objects parent

        for (int i = 0; i < pools.Length; i++)      // Cycle pooling
        {
            if (pools[i].prefab != null)            // If the prefab of object exists
            {
                pools[i].pooling = new ObjectPooling();
                pools[i].pooling.
                    Initialize(pools[i].count, pools[i].prefab, objectsParent.transform);
            }
        }
    }

    public static GameObject GetObject(string name, Vector3 position, Quaternion rotation)
    {
        GameObject nextObject = null;               // Save pooling object

        if (pools != null)                          // Check if we have pools
        {
                for (int i = 0; i < pools.Length; i++)    // Cycle array of pools
                {
                    if (String.Compare(pools[i].name, name) == 0)   // If pool names are equal
                    {
                        nextObject = pools[i].pooling.GetObject().gameObject;    // Get pooling object
                                                                                // And object position
                        nextObject.transform.position = position;
                        // And object rotation
                        nextObject.transform.rotation = rotation;
                        // Set active

                        nextObject.SetActive(true);
                        // And return it
                        return nextObject;
                    }
                }
        }

        return nextObject;
    }

    [Serializable]
    public struct PoolPart
    {
        public string name;
        public PoolObject prefab;
        public int count;
        public ObjectPooling pooling;
    }
}
