/*
 * Drives the hero on each physics step from axes that Update reads from InputManager: walking,
 * dashing, facing and the two attack types. Whether the hero is attacking or dashing is read back
 * from the Animator's current state, not tracked on its own. SetCharacterStats turns saved upgrade
 * levels into damage, speed and dash values, and also writes max HP and dash cooldown into
 * GameManager and InputManager, so those objects must exist before Awake. Several public and
 * private methods are entered from outside this class, two of them through one shared call
 * counter. Slowdowns stack by count and scale the saved base speed, and coroutines run idle
 * remarks and the revival flicker.
 */
using System.Collections;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public float defaultSpeed = 5.0f;             // Скорость передвижения.
    public float impactForce = 1f;                // Сила отталкивания при атаке.
    public float recoilForce = 1f;                // Сила отталкивания от вражеских выстрелов.
    public float dashForce = 1f;                  // Сила рывка.
    public int magicDamage = 10;                  // Сила магической атаки.
    public int swordDamage = 30;                  // Сила атаки мечом.
    /// <summary>
    /// SwordHit compares this with Vector3.Distance to the target and also requires the direction
    /// pointer's area check to pass.
    /// </summary>
    public float swordAttackDistance = 1.5f;      // Фиктивная растояние до цели, при нахождении в котором игрок будет наносить урон.
    public bool canSaing = true;                  // Может реплики персонажа.
    /// <summary>
    /// Multiplies each per-step displacement in Move, AttackPush and Dash, and is passed on to
    /// fireballs when ultimate 2 is chosen.
    /// </summary>
    public float deltaTimeFactor = 1f;            // Множитель для коррекции движений при изменении промежутка времени между кадрами 

    [HideInInspector]
    public float speed;                           // Текущая скорость передвижения.
    [HideInInspector]
    public float speedDuringMagicAttack = 4f;     // Скорость передвижения во время магической атаки.
    [HideInInspector]
    public bool canAction;                        // Может выполнять действия.
    /// <summary>
    /// Gates SwordAttack and MagicAttack in FixedUpdate, and Update copies it into the Animator's
    /// "Can Attack" every frame.
    /// </summary>
    public bool canAttack;                        // Может атаковать.
    [HideInInspector]
    public Vector3 animatorVelocityDirection;     // Сила передвижения по обеим осям.  
    [HideInInspector]
    public bool swordAttacks;                     // Перрсонаж атакует.
    [HideInInspector]
    public bool magicAttacks;
    [HideInInspector]
    public Animator animator;                     // Аниматор.
    [HideInInspector]
    public bool dash;                             // Проходит рывок.

    public GameObject fireball;                   // Префаб огненного шарика.
    [HideInInspector]
    public PolygonCollider2D playerSwordCollider; // Коллайдер меча.
    [HideInInspector]
    public CircleCollider2D playerShellCollider;  // Коллайдер персонажа.
    public ParticleSystem verbalRunes;            // Эффект словесных рун.

    [HideInInspector]
    public GameManager gameManager;               // Экземпляр класса GameManager.
    [HideInInspector]
    public InputManager inputManager;             // Экземпляр класса InputManager.
    public RuntimeAnimatorController playerStartAnimatorController;     // Задаёт костюм(аниматор) для стартового диалога.
    public RuntimeAnimatorController playerAnimatorController;          // Задаёт костюм(аниматор) для остального геймплея.
    /// <summary>
    /// Set to true by every first-of-four SwordHit call in the Main Room, whether or not the boss
    /// was hit.
    /// </summary>
    [HideInInspector]
    public bool playerHasMadeSwordAttackToNotBossEnemy;
    public GameObject reliveWave;                 // Волна воскрешения.
    public Transform fireballsSpawnPoint;

    [HideInInspector]
    public PlayerAttackDirectionPointer attackDirectionPointer;

    [HideInInspector]
    public Vector3 _movement;
    /// <summary>
    /// _dashDirection is fixed when a dash starts and is kept for the whole dash state.
    /// </summary>
    Vector3 _mouseDirection, _WSADDirection, _dashDirection;

    bool _curSwordAttacksType;
    [HideInInspector]
    public bool _moves;
    // Ходит.
    [HideInInspector]
    public bool moveSpeedIsChanged;
    /// <summary>
    /// Shared by ChangeSwordAttackType and MagicShot, so calls to one shift the four-call cycle of
    /// the other.
    /// </summary>
    int _countFunctionCalls;
    bool _AttackPush;
    int countSwordHitCalls;
    /// <summary>
    /// Base speed from the saved level; slowdowns scale from this value so repeated changes do not
    /// compound.
    /// </summary>
    float startMoveSpeed;

    AnimatorStateInfo _curAnimatorStateInfo;
    Rigidbody2D _rigidbody2D;
    ParticleSystem _dustParticleSystem;
    MainCameraShaking _mainCameraShaking;
    ObjectPoolerSimple poolManager;
    SpriteRenderer spriteRenderer;
    ParticleSystem walkingDust;
    PlayerUltimateSettings playerUltimateSettings;

    //*******************************************************************
    void Awake ()
    {
        //Врабытываем нужные компоненты.
        gameManager = FindObjectOfType<GameManager> ();
        // The scene must hold a GameManager, InputManager and ObjectPoolerSimple, and the hero
        // needs children named "Dust", "Sword Damage Area" and "Player Shell Collision".
        inputManager = FindObjectOfType<InputManager> ();

        _rigidbody2D = GetComponent<Rigidbody2D> ();
        animator = GetComponent<Animator> ();
        _dustParticleSystem = transform.FindChild ("Dust").GetComponent<ParticleSystem> ();
        playerSwordCollider = transform.FindChild ("Sword Damage Area").GetComponent<PolygonCollider2D> ();
        playerShellCollider = transform.FindChild ("Player Shell Collision").GetComponent<CircleCollider2D> ();
        _mainCameraShaking = Camera.main.GetComponent<MainCameraShaking> ();
        poolManager = FindObjectOfType<ObjectPoolerSimple> ();
        spriteRenderer = GetComponent<SpriteRenderer> ();

        // The start animator is only active until Start, which switches to
        // playerAnimatorController.
        animator.runtimeAnimatorController = playerStartAnimatorController;

        attackDirectionPointer = fireballsSpawnPoint.GetChild (0).GetComponent<PlayerAttackDirectionPointer> ();
        playerUltimateSettings = GetComponent<PlayerUltimateSettings> ();

        //Подключаем аниматоры для разных локаций.
        // True only in the "Main Room" scene.
        animator.SetBool ("Location Type", Application.loadedLevelName == "Main Room");

        SetCharacterStats ();
    }

    /// <summary>
    /// Each level is read from PlayerPrefs with a default of 1 and mapped by a switch; a level
    /// outside 1–4 logs an error and leaves that value as it was. For example, sword level 3 gives
    /// 3000 and magic level 3 gives 2300.
    /// </summary>
    void SetCharacterStats()
    {
        //Первонажа может улучшить скорость реотриси атаки, скорость движения, здоровье и сила атаки мечом при наличии ульты и магией без имеющейся ульты.
        switch (PlayerPrefs.GetInt ("Player Sword Damage Level", 1))
        {
            case 1:
                swordDamage = 2000;
                break;
            case 2:
                swordDamage = 2500;
                break;
            case 3:
                swordDamage = 3000;
                break;
            case 4:
                swordDamage = 3600;
                break;
            default:
                Debug.LogError ("Ошибка с установкой статов первонажа в зависимости от степени прокачки");
                break;
        }

        switch (PlayerPrefs.GetInt ("Player Magic Damage Level", 1))
        {
            case 1:
                magicDamage = 1500;
                break;
            case 2:
                magicDamage = 1900;
                break;
            case 3:
                magicDamage = 2300;
                break;
            case 4:
                magicDamage = 2800;
                break;
            default:
                Debug.LogError ("Ошибка с установкой статов первонажа в зависимости от степени прокачки");
                break;
        }


        switch (PlayerPrefs.GetInt ("Player Healths Level", 1))
        {
            case 1:
                gameManager.maxPlayerHP = 5;
                break;
            case 2:
                gameManager.maxPlayerHP = 6;
                break;
            case 3:
                gameManager.maxPlayerHP = 7;
                break;
            case 4:
                gameManager.maxPlayerHP = 8;
                break;
            default:
                Debug.LogError ("Ошибка с установкой статов первонажа в зависимости от степени прокачки");
                break;
        }
        // HP is refilled to the new maximum and the display is refreshed, so each call heals the
        // hero fully.
        gameManager.playerHP = gameManager.maxPlayerHP;
        inputManager.ChangePlayerHP ();

        switch (PlayerPrefs.GetInt ("Player Attack Speed Level", 1))
        {
            case 1:
                animator.SetFloat ("Attack Speed", 1.1f);
                break;
            case 2:
                animator.SetFloat ("Attack Speed", 1.23f);
                break;
            case 3:
                animator.SetFloat ("Attack Speed", 1.36f);
                break;
            case 4:
                animator.SetFloat ("Attack Speed", 1.55f);
                break;
            default:
                Debug.LogError ("Ошибка с установкой статов первонажа в зависимости от степени прокачки");
                break;
        }

        switch (PlayerPrefs.GetInt ("Player Move Speed Level", 1))
        {
            case 1:
                defaultSpeed = 6f;
                break;
            case 2:
                defaultSpeed = 6.7f;
                break;
            case 3:
                defaultSpeed = 7.4f;
                break;
            case 4:
                defaultSpeed = 8.3f;
                break;
            default:
                Debug.LogError ("Ошибка с установкой статов первонажа в зависимости от степени прокачки");
                break;
        }
        // Taken after the switch, so startMoveSpeed is the upgraded speed, e.g. 7.4 at level 3.
        startMoveSpeed = defaultSpeed;

        // The Animator gets speed divided by 7, so level 1 gives 6 / 7 ≈ 0.857.
        animator.SetFloat ("Move Speed", defaultSpeed / 7f);

        inputManager.playerDashCooldownTime = PlayerPrefs.GetFloat ("Player Dash Cooldown Level", 1);
        // Sets the cooldown and the force together; level 4 gives a 0.18 s cooldown and a force of
        // 14.5.
        switch (PlayerPrefs.GetInt ("Player Dash Cooldown Level", 1))
        {
            case 1:
                inputManager.playerDashCooldownTime = 0.35f;
                dashForce = 11f;
                break;
            case 2:
                inputManager.playerDashCooldownTime = 0.3f;
                dashForce = 12f;
                break;
            case 3:
                inputManager.playerDashCooldownTime = 0.24f;
                dashForce = 13f;
                break;
            case 4:
                inputManager.playerDashCooldownTime = 0.18f;
                dashForce = 14.5f;
                break;
            default:
                Debug.LogError ("Ошибка с установкой статов первонажа в зависимости от степени прокачки");
                break;
        }
    }

    void Start ()
    {
        // Runs the stats again after all Awake calls, re-reading the saved levels and refilling HP
        // once more.
        SetCharacterStats ();
        speed = defaultSpeed;
        // Level 1 speed 6 gives 4.8 during magic attacks.
        speedDuringMagicAttack = defaultSpeed * 0.8f;

        animator.runtimeAnimatorController = playerAnimatorController;

        //Если игрок находится в главной комнате, запускается корутина, отвечающая за выдачу случайных реплик.
        if (Application.loadedLevelName == "Main Room")
        {
            // Started by name, so it can be stopped by that same string.
            StartCoroutine ("SaingRandomFrases");
        }

        else
        {
            // Any scene other than Main Room must contain a DoorController, which receives the
            // upgraded base speed.
            FindObjectOfType<DoorController> ().startPlayerSpeed = defaultSpeed;
            // Only the presence of the key counts, so the help pointers appear automatically once,
            // and the stored value does not matter.
            if (!PlayerPrefs.HasKey ("Help Pointers Was Auto Showed"))
            {
                inputManager.ShowHelpPointers ();
                PlayerPrefs.SetInt ("Help Pointers Was Auto Showed", 0);
            }
        }
    }

    void Update ()
    {
        // Cached once per frame; FixedUpdate reads this copy, so the attack and dash flags follow
        // the latest rendered frame, not every physics step.
        _curAnimatorStateInfo = animator.GetCurrentAnimatorStateInfo (0);
        animatorVelocityDirection = new Vector3 (animator.GetFloat ("Velocity X"), animator.GetFloat ("Velocity Y"), 0f).normalized;

        //Получем координату мышкиили тача на экране, а также разметку для локального передвижения (WASD).
        _WSADDirection = inputManager.GetMoveAxis ();
        // A zero attack axis means no attack input. Both attack methods and Turn rely on this.
        _mouseDirection = inputManager.GetAttackAxis ();

        animator.SetBool ("Can Attack", canAttack);
    }

    void FixedUpdate ()
    {
        // After death, moving and dashing stop, but turning and attacks still run while canAttack
        // is true.
        if (!gameManager.playerDead)
        {
            Move ();
            Dash ();
        }

        Turn ();

        if (canAttack)
        { 
            SwordAttack ();
            MagicAttack ();
        }
    }

    //Движение.
    void Move ()
    {
        float h = _WSADDirection.x;
        float v = _WSADDirection.y;

        // Any non-zero axis counts as moving, and the Animator's "Moves" flag follows it.
        _moves = h != 0f || v != 0f;

        if (magicAttacks)
        {
            speed = speedDuringMagicAttack;
        }

        else
            speed = defaultSpeed;

        _movement.Set (h, v, 0);

        // Displacement for one step. Inside FixedUpdate, Time.deltaTime is the fixed step, so at
        // speed 6, axis (1, 0), step 0.02 and factor 1 the hero moves 0.12 units.
        _movement = _movement * speed * Time.deltaTime * deltaTimeFactor;

        _rigidbody2D.MovePosition (transform.position + _movement);
        animator.SetBool ("Moves", _moves);
        // This overwrites the value SetCharacterStats set. With the numbers above, 0.12 × 6 × 0.5
        // = 0.36.
        animator.SetFloat ("Move Speed", (_movement * speed).magnitude * 0.5f);
    }

    //Повороты
    void Turn ()
    {
        // Priority is attack, then dash or walking. During an attack, facing changes only while
        // attack input is non-zero, so it holds the last aim otherwise.
        if (swordAttacks || magicAttacks)
        {
            if (_mouseDirection != Vector3.zero)
            {
                animator.SetFloat ("Velocity X", _mouseDirection.x);
                animator.SetFloat ("Velocity Y", _mouseDirection.y);
            }
        }

        else
            if (dash || _moves)
        {
            // A dash with no aim input faces the dash direction; otherwise facing follows the move
            // axis.
            if (dash && _mouseDirection == Vector3.zero)
            {
                animator.SetFloat ("Velocity X", _dashDirection.x);
                animator.SetFloat ("Velocity Y", _dashDirection.y);
            }
            else
            {
                    animator.SetFloat ("Velocity X", _WSADDirection.x);
                    animator.SetFloat ("Velocity Y", _WSADDirection.y);
            }
        }
    }

    //Атака мечом.
    void SwordAttack ()
    {
        bool mouseActivity = inputManager.GetAttackAxis () == Vector3.zero ? false : true;
        bool enableSwordAttack = mouseActivity && inputManager.playerTypeAttack == InputManager.TypeAttack.Sword ? true : false;

        animator.SetBool ("Sword Attack", enableSwordAttack);

        // Two states allow alternating swings, and both count as attacking.
        swordAttacks = _curAnimatorStateInfo.IsName ("Sword Attack 1") || _curAnimatorStateInfo.IsName ("Sword Attack 2");

        if (swordAttacks)
        {
            // Each attacking step pushes along the facing by impactForce and cancels the dash
            // flag.
            AttackPush (impactForce);
            dash = false;
        }
    }

    //Изменение типа атаки мечом.
    void ChangeSwordAttackType ()
    {
        // Toggles only on the first of every four calls: call 1 toggles, calls 2 and 3 do nothing,
        // call 4 resets the counter, and call 5 toggles again.
        _countFunctionCalls++;

        if (_countFunctionCalls == 1)
        {
            _curSwordAttacksType = !_curSwordAttacksType;
            animator.SetBool ("Sword Attack Type", _curSwordAttacksType);
        }

        else
            if (_countFunctionCalls == 4)
            _countFunctionCalls = 0;

    }

    //Проверка улара мечом по цели.
    void SwordHit ()
    {

        // Damage is checked only on the first of every four calls, since the counter cycles from 0
        // to 3.
        if (countSwordHitCalls == 0)
        {
            if (Application.loadedLevelName == "Main Room")
            {
                // In the Main Room the target is the boss, which must be within range and inside
                // the pointer's attack area.
                if (Vector3.Distance (gameManager.boss.transform.position, transform.position) < swordAttackDistance && attackDirectionPointer.TargetInSwordAttackArea (gameManager.boss.transform.position))
                {
                    gameManager.DamageBoss (swordDamage, 0);
                    _mainCameraShaking.AddImpulse (Random.insideUnitCircle, 1.2f);
                }
                playerHasMadeSwordAttackToNotBossEnemy = true;
            }

            else
                if (Vector3.Distance (gameManager.dummy.transform.position, transform.position) < swordAttackDistance && !gameManager.bossDead && attackDirectionPointer.TargetInSwordAttackArea (gameManager.dummy.transform.position))
            {
                // In other scenes the dummy is hit only while the boss is not dead; its parent's
                // Animator plays "Jolting".
                gameManager.dummy.transform.parent.GetComponent<Animator> ().SetTrigger ("Jolting");
                gameManager.dummy.DamageDeal (swordDamage, 0);
                _mainCameraShaking.AddImpulse (Random.insideUnitCircle, 1.2f);
            }

            // Every damage check recentres the fireball spawn point, which MagicShot moves.
            fireballsSpawnPoint.localPosition = Vector3.zero;
        }

        countSwordHitCalls++;

        if (countSwordHitCalls == 4)
        {
            countSwordHitCalls = 0;
        }
    }

    //Атака магией.
    void MagicAttack ()
    {
        bool mouseActivity = inputManager.GetAttackAxis () == Vector3.zero ? false : true;
        bool enableMagicAttack = mouseActivity && inputManager.playerTypeAttack == InputManager.TypeAttack.Magic ? true : false;

        animator.SetBool ("Magic Attack", enableMagicAttack);

        // Only one magic state exists, so magicAttacks also sets the slower speed in Move.
        magicAttacks = _curAnimatorStateInfo.IsName ("Magic Attack");

        if (magicAttacks)
        {
            // The negated recoilForce pushes the hero backwards, against the facing.
            AttackPush (-recoilForce);
            dash = false;
        }
    }

    //Выстрел магическим шаром.
    void MagicShot ()
    {
        _countFunctionCalls++;

        if (_countFunctionCalls == 1)
        {
            float animatorVelocityX = animator.GetFloat ("Velocity X");
            float animatorVelocityY = animator.GetFloat ("Velocity Y");

            // The spawn offset follows the larger facing axis, and ties go vertical. Facing (0.7,
            // -0.7) gives (0, -0.3); facing (0.8, 0.2) gives (0.3, -0.2).
            if (Mathf.Abs (animatorVelocityY) >= Mathf.Abs (animatorVelocityX))
            {
                if (animatorVelocityY >= 0)
                {
                    fireballsSpawnPoint.localPosition = new Vector3 (-0f, 0.3f, 0);
                }

                else
                {
                    fireballsSpawnPoint.localPosition = new Vector3 (0f, -0.3f, 0);
                }
            }

            else
                if (animatorVelocityX >= 0)
            {
                fireballsSpawnPoint.localPosition = new Vector3 (0.3f, -0.2f, 0);
            }

            else
            {
                fireballsSpawnPoint.localPosition = new Vector3 (-0.3f, -0.2f, 0);
            }

            // Takes an object from the pooler at index 0. It is positioned before activation so it
            // starts at the spawn point.
            GameObject fireball = poolManager.GetPooledObject (0);

            // The local offset is added in world units without the hero's rotation or scale.
            fireball.transform.position = transform.position + fireballsSpawnPoint.localPosition;

            // Only when ultimate 2 is chosen does the fireball get this controller's time factor.
            if (playerUltimateSettings.numOfChoosedUltimate == 2)
            {
                fireball.GetComponent<FireballController> ().deltaTimeFactor = deltaTimeFactor;
            }

            fireball.SetActive (true);
        }

        else
            if (_countFunctionCalls == 4)
            _countFunctionCalls = 0;
    }

    //Отскок при атаках.
    void AttackPush (float speed)
    {
        // Acts only between AttackPushStart and AttackPushStop, and adds this step's walking
        // displacement to the push. With a force of 1, a 0.02 step and factor 1, the push is 0.02
        // units.
        if (_AttackPush)
        {
            Vector3 impactVelocity = animatorVelocityDirection * speed * Time.deltaTime * deltaTimeFactor;
            _rigidbody2D.MovePosition (transform.position + _movement + impactVelocity);
        }
    }

    //Событие для включения отскока.
    public void AttackPushStart ()
    {
        _AttackPush = true;
    }

    //Событие для отключения отскока.
    public void AttackPushStop ()
    {
        _AttackPush = false;
    }

    //Рывок.
    void Dash ()
    {
        bool dashWasOn = dash;
        dash = _curAnimatorStateInfo.IsName ("Dash");

        //При анимации рывка перс рывком движется в определённом направлени.
        if (dash)
        {
            // Level 1 force 11 with a 0.02 step moves the hero 0.22 units per step along the fixed
            // dash direction.
            Vector3 dashVelocity = _dashDirection * dashForce * Time.deltaTime * deltaTimeFactor;
            _rigidbody2D.MovePosition (transform.position + dashVelocity);
        }

        else
        {
            // A dash starts only from one of the three move states, and the InputManager flag is
            // consumed at once so a single press gives one dash.
            if (inputManager.playerIsDashing &&
                (_curAnimatorStateInfo.IsName ("Unarmed Move") ||
                 _curAnimatorStateInfo.IsName ("Sword Move") ||
                 _curAnimatorStateInfo.IsName ("Magic Move")))
            {
                //Анимация рывка, неуязвимость.
                animator.SetTrigger ("Dash");
                _dustParticleSystem.Play ();

                // Taken from the last walking step; standing still gives a zero vector, so the
                // dash plays in place.
                _dashDirection = _movement.normalized;
                inputManager.playerIsDashing = false;

                // Invulnerability comes from both the disabled shell collider and the GameManager
                // flag, and the branch below undoes both.
                playerShellCollider.gameObject.SetActive (false);
                gameManager.playerIsInvulnerable = true;

                // Поменять цвет костюма персонажа.
                spriteRenderer.color = new Color32 (150, 180, 50, 255);
            }

            else
            if (dashWasOn && !playerShellCollider.gameObject.activeSelf)
            {
                // Runs once, on the step after the dash state ends, not while the dash trigger waits
                // for its transition. The tint then depends on the ultimate settings.
                playerShellCollider.gameObject.SetActive (true);
                gameManager.playerIsInvulnerable = false;

                if (gameManager.playerUltSettings.canUltPointsAccumulation)
                    spriteRenderer.color = new Color32 (128, 128, 128, 255);

                else
                    if (gameManager.playerUltSettings.numOfChoosedUltimate == 4)
                    spriteRenderer.color = new Color32 (150, 50, 50, 255);

                else
                    if (gameManager.playerUltSettings.numOfChoosedUltimate == 6)
                    spriteRenderer.color = new Color32 (100, 180, 255, 255);

                else
                    spriteRenderer.color = new Color32 (128, 128, 128, 255);
            }
        }
    }

    //Возаращает управление персонажем.
    public void ReturnPlayerOperability ()
    {
        gameManager.SetPlayerOperability (true);
    }

    //Отключает UI слой смерти.
    public void EndUIDeathEffect ()
    {
        //Делаем плавный переход с UI смерти на обычный UI.
        gameManager.OOCUIScreen.GetComponent<Animator> ().SetBool ("Game Over",false);
        gameManager.frontUICanvas.FindChild ("Gameplay UI").gameObject.SetActive (true);
        gameManager.frontUICanvas.FindChild ("Player Death UI").gameObject.SetActive (false);

        // Reviving restores full HP and the HP display, then faces the hero down.
        gameManager.playerHP = gameManager.maxPlayerHP;
        inputManager.ChangePlayerHP ();

        animator.SetFloat ("Velocity Y", -1);
    }

    //Создаёт призрака после смерти.
    public void CreateGhost ()
    {
        gameManager.CreateGhost ();
    }

    //Показывает UI с введением нового вида передвижения.
    public void CreateRewardWindow ()
    {
        inputManager.ShowRewardWindow (false);
    }

    //Показывает рекламу после каждой третьей смерти.
    public void ShowAd ()
    {
        // The counter starts at 0 and grows each call. The banner shows on the fourth call, when
        // it reads 3, and after that on every third call, since the reset is followed by the
        // increment to 1.
        if (PlayerPrefs.GetInt ("Show Ad After Death", 0) == 3)
        {
            AdManager.ShowBanner ();
            PlayerPrefs.SetInt ("Show Ad After Death", 0);
        }

        PlayerPrefs.SetInt ("Show Ad After Death", PlayerPrefs.GetInt ("Show Ad After Death", 0) + 1);
    }
        
    //Корутин для выведения на экран случайных реплик.
    IEnumerator SaingRandomFrases()
    {
        // The first pass only waits, so the first remark comes 20–40 s after start; with canSaing
        // false the loop keeps waiting without speaking.
        bool firstPass = true;
        while (true)
        {
            if (canSaing && !firstPass)
            {
                verbalRunes.Play ();
                inputManager.ShowPlayerDialogTable (2f);
            }

            else
            if(firstPass)
            {
                firstPass = false;
            }

            yield return new WaitForSeconds (Random.Range (20f, 40f));
        }
    }

    //Выводит реплики игрового персонажа на диалоговое окно.
    public void PlayerSayIntroReply ()
    {
        verbalRunes.Play ();
        // The chosen index is stored in GameManager as well as shown.
        gameManager.introDialogRepliesIdx = Random.Range (0, gameManager.introDialogPlayerReplies.Length);
        inputManager.ShowPlayerDialogTable (gameManager.introDialogPlayerReplies [gameManager.introDialogRepliesIdx], 2f);
    }

    public void CreateReliveWave()
    {
        // Creates a new instance on each call instead of taking one from the pool.
        Instantiate (reliveWave,transform.position,Quaternion.identity);
    }

    public void StartPlayerReliveInvulnerability()
    {
        StartCoroutine ("ChangeMaterialForReliveEffect");
    }

    IEnumerator ChangeMaterialForReliveEffect()
    {
        // Twenty passes alternate a blue tint for 0.2 s with grey for 0.1 s, about 3 s in all.
        // Invulnerability is set on pass 0 and cleared on pass 19, so the last 0.1 s is not
        // protected.
        for (int i = 0; i < 20; i++)
        {
            if (i == 0)
                gameManager.playerIsInvulnerable = true;
            else
            if (i == 19)
                gameManager.playerIsInvulnerable = false;

            if (i % 2 == 0)
            {
                spriteRenderer.color = new Color32 (100, 180, 255, 255);
                yield return new WaitForSeconds (0.2f);
            }
        
            else
            {
                spriteRenderer.color = new Color (0.5f, 0.5f, 0.5f, 1f);
                yield return new WaitForSeconds (0.1f);
            }  
        }
    }

    /// <summary>
    /// Ignored while a change is already active, so a second coefficient has no effect until
    /// ReturnDefaultMoveSpeed. For example, 0.4 at level 1 gives 2.4, 1.92 during magic, and an
    /// Animator value of about 0.343.
    /// </summary>
    public void ChangeMoveSpeed(float coefficent)
    {
        if (!moveSpeedIsChanged)
        {
            defaultSpeed = startMoveSpeed * coefficent;
            speedDuringMagicAttack = defaultSpeed * 0.8f;
            animator.SetFloat ("Move Speed", defaultSpeed / 7f);

            moveSpeedIsChanged = true;
        }
    }

    public void ReturnDefaultMoveSpeed()
    {
        if (moveSpeedIsChanged)
        {
            defaultSpeed = startMoveSpeed;
            speedDuringMagicAttack = defaultSpeed * 0.8f;
            animator.SetFloat ("Move Speed", defaultSpeed / 7f);

            moveSpeedIsChanged = false;
        }
    }

    [HideInInspector]
    public int slowdownsCount;

    /// <summary>
    /// Each slowdown raises the count, but the speed is scaled only once; it returns only after a
    /// matching RemoveSlowdown for every AddSlowdown.
    /// </summary>
    public void AddSlowdown ()
    {
        slowdownsCount++;
        if (slowdownsCount > 0)
        {
            ChangeMoveSpeed (0.4f);
        }

    }

    public void RemoveSlowdown ()
    {
        // The count never drops below zero, so extra removals only reassert the default speed.
        if (slowdownsCount > 0)
        {
            slowdownsCount--;
        }

        if (slowdownsCount <= 0)
        {
            ReturnDefaultMoveSpeed ();
        }
    }

    public void RemoveAllSlowdowns ()
    {
        if (slowdownsCount > 0)
        {
            slowdownsCount = 0;
            ReturnDefaultMoveSpeed ();
        }

    }

    /// <summary>
    /// Clears the push, walking state, dash flag and physics velocity at once, so the next step
    /// starts from rest.
    /// </summary>
    public void StopPlayerMovement()
    {
        AttackPushStop ();
        _moves = false;
        _movement = Vector3.zero;
        dash = false;
        _rigidbody2D.velocity = Vector2.zero;
        _rigidbody2D.isKinematic = false;
    }
}
