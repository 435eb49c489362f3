/*
 * A physics projectile that flies along its local up axis. OnEnable relaunches it each time it is
 * taken from the pool. Update checks the distance to aimPos and, once it is in range, plays the
 * explosion a single time. CreateRune takes an object from the pool at the given index and places
 * it where the shell stands.
 */
using UnityEngine;

/// <summary>
/// Боезапас урона следует по направлению к указанной позиции и взрывается приближаясь к ней, создавая объект Volcanic Rune.
/// </summary>
public class VolcanicRuneShellController : MonoBehaviour {

    public float speed;
    private Rigidbody2D _rigidbody2D;
    public Vector3 aimPos;
    private Animator _animator;
    private ObjectPoolerSimple poolManager;
    public int idxOfCreatingPrefabInPoolManager = 8;
    private bool _functionIsCalled;


    void Awake()
    {
        _rigidbody2D = GetComponent<Rigidbody2D>();
        // Velocity follows the shell's current rotation, so the spawner must set the rotation
        // before enabling the shell to choose its direction.
        _rigidbody2D.velocity = _rigidbody2D.transform.TransformDirection(Vector3.up) * speed;
        _animator = GetComponent<Animator>();
        poolManager = FindObjectOfType<ObjectPoolerSimple>();
    }

    void OnEnable()
    {
        // Pooled shells are re-enabled rather than rebuilt, so velocity, kinematic mode and the
        // flag are all restored here.
        _rigidbody2D.velocity = _rigidbody2D.transform.TransformDirection(Vector3.up) * speed;
        _rigidbody2D.isKinematic = false;
        _functionIsCalled = false;
    }

    void Update()
    {
        // The check uses a 1-unit radius, so a fast shell can pass aimPos between frames without
        // ever coming within range.
        if ((transform.position-aimPos).magnitude < 1 && !_functionIsCalled)
        {
            _animator.SetTrigger("Explosion");
            // The shell is switched to kinematic, so it no longer responds to physics forces while
            // the explosion plays.
            _rigidbody2D.isKinematic = true;
            _functionIsCalled = true;
        }
    }

    void CreateRune()
    {
        GameObject runeGO = poolManager.GetPooledObject(idxOfCreatingPrefabInPoolManager);
        runeGO.transform.position = transform.position;
        runeGO.SetActive(true);
    }

    public void ChangeSpeed(float newSpeed)
    {
        speed = newSpeed;
        // The new velocity takes effect at once. The stored speed is also used by the next
        // OnEnable.
        _rigidbody2D.velocity = _rigidbody2D.transform.TransformDirection(Vector3.up) * newSpeed;
    }
}
