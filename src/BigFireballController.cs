/*
 * A bouncing projectile that flies along its local up axis at a fixed speed, with OnEnable
 * relaunching it and clearing per-flight state for pool reuse. OnTriggerEnter2D sorts colliders by
 * tag: walls bounce it up to maxCollisionsCount times and then explode it, and the player's sword
 * reflects it. The boss is damaged and stunned only once isFlewed shows the fireball has bounced
 * at least once. _firstHit lets only one collider be handled until a non-ignored collider exits,
 * and leaving a wall re-arms sword reflection.
 */
using UnityEngine;

public class BigFireballController : MonoBehaviour {

    public float speed;

    private Rigidbody2D _rigidbody2D;
    private Animator _animator;
    private GameManager _gameManager;
    private int collisionsCount;
    private Vector3 collisionObjectPos;
    private bool isFlewed;
    private PlayerController _player;
    private MainCameraShaking _camShaking;

    private bool ignorePlayerSwordCollision;
    private bool _firstHit = true;

    public float cameraShakingForce = 4;

    public int maxCollisionsCount = 3;
    public int damageToBoss = 1000;

    private ObjectPoolerSimple poolManager;

    void Awake()
    {
        _gameManager = FindObjectOfType<GameManager>();
        _player = _gameManager.player.GetComponent<PlayerController>();
        poolManager = FindObjectOfType<ObjectPoolerSimple>();

        _rigidbody2D = GetComponent<Rigidbody2D>();
        _animator = GetComponent<Animator>();
        _camShaking = Camera.main.GetComponent<MainCameraShaking>();
    }

    void OnEnable()
    {
        _rigidbody2D.isKinematic = false;
        _rigidbody2D.velocity = _rigidbody2D.transform.TransformDirection(Vector3.up) * speed;
        ignorePlayerSwordCollision = false;
        isFlewed = false;
        _firstHit = true;
        collisionsCount = 0;
    }

    void ChangeRotationAfterCollision(string obName)
    {
        Vector3 lastRotationVector = transform.rotation * Vector3.up;

        if (obName == "Wall Left" || obName == "Wall Right")
        {
            // Side walls negate the x part of the heading and other walls the y part, so (0.6,
            // 0.8) off a side wall becomes (-0.6, 0.8). LookRotation with forward on +z then turns
            // the object so its up axis matches the new heading.
            transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, 1), lastRotationVector - new Vector3(lastRotationVector.x * 2, 0, 0));
        }
        else
        {
            transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, 1), lastRotationVector - new Vector3(0, lastRotationVector.y * 2, 0));
        }

        _rigidbody2D.velocity = _rigidbody2D.transform.TransformDirection(Vector3.up) * speed;
    }

    void Explosion()
    {
        _animator.SetTrigger("Hit");
        _rigidbody2D.isKinematic = true;
        // The camera impulse points from the world origin toward the fireball.
        _camShaking.AddImpulse(transform.position.normalized, cameraShakingForce);
    }

    void OnTriggerEnter2D(Collider2D col2D)
    {
        if (_firstHit && col2D.tag != "IgnoreFireball" && col2D.tag != "Player")
        {
            if (col2D.tag == "Wall")
            {
                ignorePlayerSwordCollision = true;

                // With maxCollisionsCount 3, the first three wall contacts bounce the fireball and
                // the fourth explodes it.
                if (collisionsCount < maxCollisionsCount)
                {
                    collisionsCount++;
                    CreateSmallExplosion();
                    _camShaking.AddImpulse(transform.position.normalized, cameraShakingForce / 2);
                    ChangeRotationAfterCollision(col2D.name);
                }
                else
                    Explosion();

                isFlewed = true;
            }
            else if (col2D.tag == "Player Sword" && !ignorePlayerSwordCollision)
            {
                Vector3 center = _player.playerSwordCollider.transform.position;
                // The direction from the fireball to the sword collider serves as the surface
                // normal that Vector3.Reflect mirrors the heading across.
                Vector3 contact = (center - transform.position).normalized;

                Vector3 lastRotationVector = transform.rotation * Vector3.up;

                // Сделать отскок
                Vector3 direction = Vector3.Reflect(lastRotationVector, contact);

                transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, 1), direction);
                _rigidbody2D.velocity = _rigidbody2D.transform.TransformDirection(Vector3.up) * speed;

                CreateSmallExplosion();
                _camShaking.AddImpulse(transform.position.normalized, cameraShakingForce / 2);
                // Blocks another sword reflection until the fireball leaves a wall or is
                // re-enabled.
                ignorePlayerSwordCollision = true;
                isFlewed = true;
            }
            else if (col2D.tag == "Enemy" && col2D.name == "Boss")
            {
                // Before any bounce, touching the boss does nothing, though _firstHit is still
                // cleared below.
                if (isFlewed)
                {
                    Debug.Log("shit");
                    _gameManager.DamageBoss(damageToBoss, 2);
                    _gameManager.boss.Stun(1);
                    Explosion();
                }
            }
            else if (col2D.tag == "Player Shell Collision")
            {
                _gameManager.DamagePlayer(1);
                ignorePlayerSwordCollision = true;
                Explosion();
            }

            // Cleared for every non-ignored tag, including tags that no branch handles.
            _firstHit = false;
        }
    }

    void OnTriggerExit2D(Collider2D col2D)
    {
        if (col2D.tag != "IgnoreFireball" && col2D.tag != "Player")
        {
            _firstHit = true;
            if (col2D.tag == "Wall")
                ignorePlayerSwordCollision = false;
        }
    }

    private void CreateSmallExplosion()
    {
        GameObject smallExplosion = poolManager.GetPooledObject(4);
        smallExplosion.transform.position = transform.position;
        smallExplosion.SetActive(true);
    }
}
