/*
 * Keeps a list of inactive clones under one parent and returns the first inactive one. When all
 * are active, it grows the list by cloning the first entry.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Pool/ObjectPooling")]
public class ObjectPooling
{
    List<PoolObject> objects;
    Transform objectsParent;

    public void Initialize(int count, PoolObject sample, Transform objects_parent)
    {
        objects = new List<PoolObject> ();
        objectsParent = objects_parent;

        for (int i = 0; i < count; i++)
        {
            AddObject (sample, objects_parent);
        }
    }

    public PoolObject GetObject()
    {
        for (int i = 0; i < objects.Count; i++)
        {
            if (!objects [i].gameObject.activeInHierarchy)
            {
                return objects [i];
            }
        }

        // Growth clones objects[0], so Initialize must have run with a count of at least one.
        AddObject(objects [0],objectsParent);

        return objects[objects.Count - 1];
    }

    void AddObject (PoolObject sample,Transform objects_parent)
    {
        GameObject obj = Object.Instantiate(sample.gameObject);
        obj.name = sample.name;
        obj.transform.SetParent (objects_parent);

        objects.Add (obj.GetComponent<PoolObject> ());
        obj.SetActive (false);
    }
}
