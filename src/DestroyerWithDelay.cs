/*
 * Removes an object after delay seconds: unpooled objects are scheduled with Destroy in Start,
 * while pooled ones count down each frame, return their parent to the pool and rearm the timer for
 * the next reuse.
 */
using UnityEngine;

public class DestroyerWithDelay : MonoBehaviour 
{
    public bool isPooledObject;
    public float delay;

    ObjectPoolerSimple poolManager;

    float timerDelay;

	void Start ()
    {
        if (!isPooledObject)
        {
            Destroy(gameObject, delay);
        }
        else
        {
            poolManager = FindObjectOfType<ObjectPoolerSimple>();
            timerDelay = delay;
        }
	}

    void Update()
    {
        if (isPooledObject)
        {
            timerDelay -= Time.deltaTime;
            if (timerDelay <= 0f)
            {
                timerDelay = delay;
                poolManager.DestroyPooledObject(transform.parent.gameObject);
            }
        }
    }
}
