/*
 * Ties this object to the player's rigidbody with a SpringJoint2D, which ActivateSpring enables
 * only when the player is within 2 units; DestroyFunnel returns the object to the pool.
 */
using UnityEngine;

public class AstralFunnelController : MonoBehaviour {

    private Transform player;
    private SpringJoint2D distJoinComp;
    private ObjectPoolerSimple poolManager;

    void Awake()
    {
        player = FindObjectOfType<PlayerController>().transform;
        distJoinComp = GetComponent<SpringJoint2D>();
        poolManager = FindObjectOfType<ObjectPoolerSimple>();
        distJoinComp.connectedBody = player.GetComponent<Rigidbody2D>();
    }

    void ActivateSpring()
    {
        if (Vector3.Distance(player.position, transform.position) <= 2)
        {
            distJoinComp.enabled = true;
        }
    }

    void DestroyFunnel()
    {
        // Disabling the joint first means a reused funnel does not pull the player until
        // ActivateSpring enables it again.
        distJoinComp.enabled = false;
        poolManager.DestroyPooledObject(gameObject);
    }
}
