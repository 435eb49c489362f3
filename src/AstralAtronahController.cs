/*
 * An enemy that wanders and fires four-way volleys of pooled shells, but moves and fights only
 * while its animator is in the "Move" state. OnEnable restores health, the mini health bar and
 * physics, then starts two coroutines by name: one picks a new heading at random intervals, and
 * the other fires a volley each second. FixedUpdate moves the body, takes player sword hits, and
 * sets the behaviourIsActive and canShotArrows flags that both coroutines check. Once isDead is
 * set, it calls Explosion, which stops both coroutines by the same names and freezes the body.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AstralAtronahController : Enemy {

    public MiniHealthBar miniHB;

    public float castedShellSpeed;

    private Rigidbody2D rig2D;
    private GameManager gameManager;
    private PlayerController player;
    private Animator anim;
    private ObjectPoolerSimple poolManager;

    public float moveSpeed = 3f;

    private Vector3 moveDirection;
    /// <summary>
    /// Stays false until the first physics step in the "Move" state, so no volley is fired before
    /// that; nothing here clears it again.
    /// </summary>
    private bool canShotArrows;
    private bool behaviourIsActive;

    void Awake()
    {
        poolManager = FindObjectOfType<ObjectPoolerSimple>();
        gameManager = FindObjectOfType<GameManager>();
        player = gameManager.player.GetComponent<PlayerController>();
        rig2D = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
    }

    void OnEnable()
    {
        rig2D.isKinematic = false;
        healthPoints = maxHealthPoints;
        miniHB.ResetHB();
        isDead = false;
        StartCoroutine("UpdateMoveDirOblique");
        StartCoroutine("ShotArrows");
    }

    void FixedUpdate()
    {
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Move"))
        {
            if (behaviourIsActive)
                rig2D.MovePosition(transform.position + moveDirection * moveSpeed * Time.deltaTime);
            anim.SetFloat("Direction X", moveDirection.normalized.x);
            if (!canShotArrows)
                canShotArrows = true;

            // Урон игроку мечом
            if (player.playerHasMadeSwordAttackToNotBossEnemy && player.attackDirectionPointer.TargetInSwordAttackArea(transform.position))
            {
                DamageDeal(1);
                // Clearing the player's flag keeps the same swing from dealing damage again on
                // later steps.
                player.playerHasMadeSwordAttackToNotBossEnemy = false;
            }

            // Logic перед смертью игрока
            if (behaviourIsActive && gameManager.playerDead)
                behaviourIsActive = false;
            else if (!behaviourIsActive && !gameManager.playerDead)
                behaviourIsActive = true;
        }

        if(isDead)
            Explosion();

    }

    IEnumerator UpdateMoveDirOblique()
    {
        while (true)
        {
            if (behaviourIsActive)
            {
                // Range(0, 4) yields 0 to 3, so one time in four the heading points at the world
                // origin; otherwise it is a random unit vector.
                if (Random.Range(0, 4) == 0)
                {
                    moveDirection = (Vector3.zero - transform.position).normalized;
                }
                else
                    moveDirection = Random.onUnitSphere;
            }
            yield return new WaitForSeconds(Random.Range(0.1f, 0.8f));
        }
    }

    IEnumerator ShotArrows()
    {
        while (true)
        {
            if (canShotArrows && behaviourIsActive)
            {
                // The four shells are spaced 90 degrees apart from a random 0 to 89 offset, so an
                // offset of 30 gives 30, 120, 210 and 300 degrees.
                int totalAngleIndent = Random.Range(0, 90);

                for (int i = 0; i < 4; ++i)
                {
                    GameObject arrow = poolManager.GetPooledObject(3);
                    arrow.transform.position = transform.position;
                    arrow.transform.rotation = Quaternion.Euler(new Vector3(0, 0, totalAngleIndent + i * 90));
                    arrow.GetComponent<StdEnemyShell>().ChangeSpeed(castedShellSpeed);
                    arrow.SetActive(true);
                }
            }
            yield return new WaitForSeconds(1f);
        }
    }

    void Explosion()
    {
        anim.SetTrigger("Explosion");
        rig2D.isKinematic = true;
        StopCoroutine("UpdateMoveDirOblique");
        StopCoroutine("ShotArrows");
        rig2D.MovePosition(transform.position);
    }

    public override void DamageDeal(int damage)
    {
        base.DamageDeal(damage);

        miniHB.UpdateHB(healthPoints);
    }
}
