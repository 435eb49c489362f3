/*
 * Builds one named pool through PoolSetup and checks that PoolManager hands out active objects at
 * the requested position and rotation, hands out a second object beyond the configured count of
 * one, reuses an object given back through ReturnToPool, and returns null for an unknown name. The
 * engine collection keeps this test from running in parallel with the others in that collection.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class PoolTests
{
    [Fact]
    public void L1_NamedPoolHandsOutGrowsAndTakesBack()
    {
        GameObject prefab = Engine.Prefab(new GameObject("Spark", typeof(PoolObject)));
        GameObject setupObject = new GameObject("Pools");
        // The setup object stays inactive until its private pools field has been filled by
        // reflection, so activation sees the one-part list.
        setupObject.SetActive(false);
        PoolSetup setup = setupObject.AddComponent<PoolSetup>();
        PoolManager.PoolPart part = new PoolManager.PoolPart { name = "Spark", prefab = prefab.GetComponent<PoolObject>(), count = 1 };
        typeof(PoolSetup).GetField("pools", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(setup, new[] { part });
        setupObject.SetActive(true);

        GameObject first = PoolManager.GetObject("Spark", new Vector3(1, 2, 0), Quaternion.Euler(0, 0, 90));
        Assert.True(first.activeSelf);
        Assert.Equal(new Vector3(1, 2, 0), first.transform.position);
        Assert.Equal(90f, first.transform.eulerAngles.z, 3);

        GameObject second = PoolManager.GetObject("Spark", Vector3.zero, Quaternion.identity);
        Assert.NotSame(first, second);

        first.GetComponent<PoolObject>().ReturnToPool();
        Assert.Same(first, PoolManager.GetObject("Spark", Vector3.zero, Quaternion.identity));
        Assert.Null(PoolManager.GetObject("Nothing", Vector3.zero, Quaternion.identity));
    }
}
