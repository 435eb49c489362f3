/*
 * Shakes the camera by pushing its Rigidbody2D: the push is scaled by shakeCooficent and the
 * resulting speed is then capped at forceLimite.
 */
using UnityEngine;

public class MainCameraShaking : MonoBehaviour
{
    private Rigidbody2D _rigidbody2D;

    public float shakeCooficent = 7;
    public float forceLimite = 4;
    

    private void Awake()
    {
        _rigidbody2D = GetComponent<Rigidbody2D>();
    }

    public void AddImpulse(Vector2 direction, float force)
    {
        _rigidbody2D.AddForce(direction * force * shakeCooficent);
        _rigidbody2D.velocity = _rigidbody2D.velocity.normalized * Mathf.Clamp(_rigidbody2D.velocity.magnitude, 0, forceLimite);
    }
}
