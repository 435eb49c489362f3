/*
 * A meteor that drops its "Meteor Shell" child from 10 units above this object. When the shell
 * falls below 0.5 units above it, the code snaps the shell into place, freezes it, blocks its
 * Mover, plays "Hit" and shakes the camera, once per activation. OnEnable also picks the shell's
 * sorting layer from where the "Aim" child sits relative to the boss and the player.
 */
using UnityEngine;

public class BossMeteorController : MonoBehaviour {

    public float cameraShakingForce = 4;

    public int damageToBoss = 100;
    public float explostionYOffset = -2;

    public bool rndSide;

    private Rigidbody2D meteorShellRb2D;
    private Animator meteorShellAnim;
    private bool functionIsCalled;
    private MainCameraShaking _camShaking;
    private GameManager _gameManager;

    private SpriteRenderer meteorSpr;
    private Mover meteorShellMover;

    float shadowPosY;

    Transform boss;
    Transform player;

    void Awake()
    {
        meteorShellRb2D = transform.FindChild("Meteor Shell").GetComponent<Rigidbody2D>();
        meteorShellAnim = transform.FindChild("Meteor Shell").GetComponent<Animator>();
        _camShaking = Camera.main.GetComponent<MainCameraShaking>();
        _gameManager = FindObjectOfType<GameManager>();
        boss = FindObjectOfType<BossController>().transform;
        player = FindObjectOfType<PlayerController>().transform;

        meteorSpr = transform.FindChild("Meteor Shell").GetComponent<SpriteRenderer>();
        meteorShellMover = transform.FindChild("Meteor Shell").GetComponent<Mover>();
    }

    void OnEnable()
    {
        float bossYPos = boss.position.y - 0.9f;
        float playerYPos = player.position.y - 0.5f;

        shadowPosY = transform.FindChild("Aim").position.y;

        // The checks run in order: above boss y minus 0.9 draws behind, below player y minus 0.5
        // draws in front, and anything else draws in the middle. With the boss at 2 and the player
        // at -1 the thresholds are 1.1 and -1.5, so an aim at 0 gets "Effects Middle".
        if (shadowPosY > bossYPos)
            meteorSpr.sortingLayerName = "Effects Back";
        else if (shadowPosY < playerYPos)
            meteorSpr.sortingLayerName = "Effects Front";
        else
            meteorSpr.sortingLayerName = "Effects Middle";

        transform.FindChild("Meteor Shell").transform.localPosition = new Vector3(0, 10, 0);
        meteorShellRb2D.isKinematic = false;
        meteorShellMover.isBlocked = false;
        functionIsCalled = false;
    }

    void FixedUpdate()
    {
        // functionIsCalled makes the impact run once per activation; OnEnable resets it.
        if (meteorShellRb2D.transform.position.y < transform.position.y + 0.5f && !functionIsCalled)
        {
            // Subtracting explostionYOffset, which defaults to -2, places the shell 2 units above
            // this object.
            meteorShellRb2D.transform.position = new Vector3(transform.position.x,transform.position.y - explostionYOffset,0);
            meteorShellRb2D.isKinematic = true;
            meteorShellMover.isBlocked = true;
            meteorShellAnim.SetTrigger("Hit");
            _camShaking.AddImpulse(Vector2.down, cameraShakingForce);

            if(rndSide)
            {
                // Range(0, 2) yields 0 or 1, so with rndSide set, half the impacts are mirrored by
                // a 180-degree turn about y.
                if (Random.Range(0, 2) == 0)
                    transform.rotation = Quaternion.Euler(0, 180, 0);
            }

            functionIsCalled = true;
        }
    }
}
