/*
 * A base for boss projectiles that holds tuning values and five contact flags visible to
 * subclasses. Awake caches the game manager, pool, rigidbody and animator. OnEnable launches the
 * shell along its local up axis at speed and clears every contact flag, so each pooled reuse
 * starts a fresh flight.
 */
using UnityEngine;

public class BossShell : MonoBehaviour {

    // Physics
    protected Rigidbody2D _rigidbody2D;

    protected bool _wasContact; // Столкнулся ли снаряд с кем-то
    protected bool _isContactedWithSword; // Была ли разница с мечом
    protected bool _isContactedWithPlayer; // Была ли разница с игроком
    protected bool _isContactedWithWall; // Была ли разница со стеной
    protected bool _isContactedWithBoss; // Была ли разница с боссом

    // Аниматор
    protected Animator _animator;

    // GM
    protected GameManager _gameManager;

    public float speed;
    public int damage;
    public float cameraShakingForce = 2;
    public int damageToBoss = 300;
    public float bossStunDuration = 1;
    public bool cameraShaking;
    public PlayerSwordInteractionMode swordInteractionMode;
    public GameObject smallExplosion;

    public bool isReflectedFromWalls;
    public int maxNumberOfWallReflections;

    protected MainCameraShaking _mainCameraShaking;

    protected ObjectPoolerSimple poolManager;

    void Awake()
    {
        _gameManager = FindObjectOfType<GameManager>();
        poolManager = FindObjectOfType<ObjectPoolerSimple>();

        _rigidbody2D = GetComponent<Rigidbody2D>();
        _animator = GetComponent<Animator>();
    }

    void OnEnable()
    {
        // The launch direction comes from the rotation at enable time, so a spawner has to set the
        // rotation before activating the shell.
        _rigidbody2D.velocity = _rigidbody2D.transform.TransformDirection(Vector3.up) * speed;
        _wasContact = false;
        _isContactedWithSword = false;
        _isContactedWithPlayer = false;
        _isContactedWithWall = false;
        _isContactedWithBoss = false;
    }

}
