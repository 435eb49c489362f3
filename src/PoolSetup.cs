/*
 * Holds pool entries set in the Inspector and names each entry after its prefab on validation. It
 * hands the list to PoolManager in Awake.
 */
using UnityEngine;

[AddComponentMenu("Pool/PoolSetup")]
public class PoolSetup : MonoBehaviour
{
    [SerializeField]
    private PoolManager.PoolPart[] pools;

    private void OnValidate()
    {
        for (int i = 0; i < pools.Length; i++)
        {
            if (pools[i].prefab != null)
                pools[i].name = pools[i].prefab.name;
        }
    }

    void Awake()
    {
        Initialize();
    }

    private void Initialize()
    {
        PoolManager.Initialize(pools);
    }
}
