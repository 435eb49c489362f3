/*
 * Removes its own object or its parent, returning pooled objects through
 * ObjectPoolerSimple.DestroyPooledObject and destroying the others outright. The pool is looked up
 * in Start, so isPooledObject must be set before then.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour 
{
    public bool isPooledObject;

    ObjectPoolerSimple poolManager;

    void Start ()
    {
	    if (isPooledObject)
        { 
            poolManager = FindObjectOfType<ObjectPoolerSimple>();
        }        
	}

    public void DestroyThis()
    {
        if (isPooledObject)
        {
            poolManager.DestroyPooledObject(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void DestroyForParent()
    {
        if (isPooledObject)
        {
            poolManager.DestroyPooledObject(transform.parent.gameObject);
        }
        else
        {
            Destroy(transform.parent.gameObject);
        }
    }
}
