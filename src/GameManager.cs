/*
 * Runs a boss fight: it holds player and boss HP, applies damage to both, and drives death,
 * revival, pause and scene changes. Damage flows into HP, then UI updates through InputManager,
 * then hit flashes, and ends in PlayerDeath or BossDeath once HP reaches zero. The playerDead,
 * bossDead and playerIsInvulnerable flags are shared gates that the damage methods check first.
 * Audio snapshots, camera modes and pool slot 10 are switched alongside each state change. Boss
 * references are cached only in the Main Room scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    [HideInInspector]
    public bool playerDead;
    [HideInInspector]
    public bool bossDead;
    [HideInInspector]
    public bool onPause;

    public int playerHP;
    public int bossHP;

    public GameObject player;
    public PlayerController playerController;
    public bool playerIsInvulnerable;

    public GameObject playerGhost;

    public BossController boss;

    public DummyController dummy;

    public Image OOCUIScreen;
    public Image colorUIScreen;
    public Transform frontUICanvas;
    public Transform playerDeathUICanvas;

    [HideInInspector]
    public PlayerUltimateSettings playerUltSettings;
    public InputManager inputManager;
    public CameraFollow cameraFollow;

    public int playerScore;
    public int maxPlayerHP = 6;
    public int maxBossHP = 100000;

    public string[] introDialogPlayerReplies;
    public string[] introDialogBossReplies;
    [HideInInspector]
    public int introDialogRepliesIdx = 0;

    public Audios audios;
    public SoundsManager soundManager;

    Animator _colorUIScreenAnim;
    Animator _OOCUIScreenAnim;
    Animator _bossAnim;
    Animator _playerGhostAnim;
    Animator _playerAnim;
    AudioSource _audioSource;

    GameObject _playerGhostOb;
    PlayerGhostController _playerGhostController;

    ParticleSystem _playerBloodParticleSystem;
    ParticleSystem _bossBloodParticleSystem;

    ObjectPoolerSimple poolManager;

    /// <summary>
    /// Alternates between the two fist hit animation triggers on successive hits.
    /// </summary>
    bool playerFistAnimVariant = false;
    /// <summary>
    /// Set when the damage-increasing ultimate fires at 1 HP; it suppresses the hit flash colours
    /// and is cleared on death.
    /// </summary>
    bool damageIncreasingUltIsActive = false;

    void Awake()
    {
        _colorUIScreenAnim = colorUIScreen.GetComponent<Animator>();
        _OOCUIScreenAnim = OOCUIScreen.GetComponent<Animator>();

        _playerAnim = player.GetComponent<Animator>();

        playerController = player.GetComponent<PlayerController>();

        poolManager = FindObjectOfType<ObjectPoolerSimple>();

        playerUltSettings = playerController.GetComponent<PlayerUltimateSettings>();

        // Boss animator and both blood particle systems are cached only in Main Room and stay null
        // elsewhere.
        if (Application.loadedLevelName == "Main Room")
        {
            _bossAnim = boss.GetComponent<Animator>();
            _playerBloodParticleSystem = player.transform.FindChild("Blood").GetComponent<ParticleSystem>();
            _bossBloodParticleSystem = boss.transform.FindChild("Blood").GetComponent<ParticleSystem>();
        }

        audios.defaultSnapshot.TransitionTo(0.01f);
    }

    void Start()
    {
        if (Application.loadedLevelName == "Main Room")
        {
            audios.introMusic.Play();
            // Background music is delayed by the intro clip length so that it starts as the intro
            // ends.
            audios.backgroundMusic.PlayDelayed(audios.introMusic.clip.length);
        }
    }

    public void DamagePlayer(int damage)
    {
        if (!playerDead && !playerIsInvulnerable && !bossDead)
        {
            playerHP -= damage;

            // Ultimate 4 triggers only when HP lands exactly on 1, so a hit that skips over 1 does
            // not fire it.
            if (playerHP == 1 && playerUltSettings.numOfChoosedUltimate == 4)
            {
                damageIncreasingUltIsActive = true;
                playerUltSettings.UseUltimate();
                inputManager.SetSkillButtonState(1, true);
            }

            // The flash coroutine also provides the invulnerability window, so a killing hit
            // starts none.
            if (playerHP > 0)
            {
                StartCoroutine("ChangePlayerDamageMaterial");
            }
                
            _playerBloodParticleSystem.Play();
            _colorUIScreenAnim.SetTrigger("Damage To Player Effect");
            inputManager.ChangePlayerHP();

            if (playerFistAnimVariant)
            {
                inputManager.UIElements.playerHBFistAnim.SetTrigger("Hit");
            }
            else
            {
                inputManager.UIElements.playerHBFistAnim.SetTrigger("Hit 2");
            }

            playerFistAnimVariant = !playerFistAnimVariant;
        };

        

        // This check is outside the guard, so PlayerDeath runs whenever HP is already 0 or below
        // and the player is not yet marked dead.
        if (playerHP <= 0 && !playerDead)
        {
            PlayerDeath();
        }
    }

    public void DamageBoss(int damage, int sourceOfDamage = 2)
    {
        if (!bossDead && !playerDead)
        {
            // Example: damage 3 gives a float in [1.5, 4.5], which is truncated to an int from 1
            // to 4.
            damage = (int)UnityEngine.Random.Range(damage * 0.5f, damage * 1.5f);  // демидж варьируется на пределе |50+-50%|
            bossHP -= damage;
            
            // The floating damage text comes from pool slot 10, the slot that PlayerDeath and
            // PlayerRelive clear.
            inputManager.ShowDamageDisplayText(damage, poolManager.GetPooledObject(10), sourceOfDamage);

            StartCoroutine("ChangeBossDamageMaterial");
            _bossBloodParticleSystem.Play();
            inputManager.ChangeBossHP();
            // Ultimate points grow by the randomised damage, not by the requested amount.
            playerUltSettings.AddUltimatePoints(damage);

            if (bossHP <= 0)
            {
                BossDeath();
            }
        }        
    }

    public void PlayerDeath()
    {
        if (!playerDead)
        {
            playerDead = true;

            audios.defeatSnapshot.TransitionTo(1f);
            soundManager.PlaySound(9);

            // Score counts full HP for each finished stage plus the damage done in the current
            // one; for example, stage 3 with max 100000 and boss HP 40000 gives 2*100000 + 60000 =
            // 260000.
            playerScore = (boss.numOfCurState - 1) * maxBossHP + (maxBossHP - bossHP);
            // The record label appears when no score is stored or when the new score is higher.
            if (PlayerPrefs.HasKey("Max Score"))
            {
                if (PlayerPrefs.GetInt("Max Score") < playerScore)
                {
                    inputManager.UIPlayerDeathElements.recordLabel.SetActive(true);
                    PlayerPrefs.SetInt("Max Score", playerScore);
                }
            }
            else
            {
                inputManager.UIPlayerDeathElements.recordLabel.SetActive(true);
                PlayerPrefs.SetInt("Max Score", playerScore);
            }            

            _OOCUIScreenAnim.SetBool("Game Over", true); // запуск анимации разлома
            OOCUIScreen.GetComponent<RectTransform>().anchoredPosition = new Vector3(5f, 110f, 0f); // изменение положения кадра отказа ввода для воина 
            OOCUIScreen.GetComponent<RectTransform>().sizeDelta = new Vector2(2100f, 1300f); // увеличение размера кадра отказа ввода для воина 
            frontUICanvas.FindChild("Gameplay UI").gameObject.SetActive(false);
            frontUICanvas.FindChild("Player Death UI").gameObject.SetActive(true);

            cameraFollow.EnableDeathCameraMode();

            inputManager.StartDeathMenu(PlayerPrefs.GetInt("Rune Balance", 0), boss.numOfCurState, boss.curReliveCost);

            boss.curBossState.skillSeriesActive = false;            
            boss.curBossState.curBossSkill.StopSkill();
            _bossAnim.SetBool("Idle", true);

            // Clears all floating damage texts still shown.
            foreach (GameObject ob in poolManager.pooledElements[10].pooledObjectsList)
            {
                poolManager.DestroyPooledObject(ob);
            }

            if (playerUltSettings.numOfChoosedUltimate == 4) //for damage-increased ultimate
            {
                player.transform.FindChild("Ultimate Effect Particles").gameObject.SetActive(false);
                player.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f);
            }

            // Also sets playerDead, which stays true until SetPlayerOperability(true) is called.
            SetPlayerOperability(false);
            playerController.StopPlayerMovement();
            playerController.RemoveAllSlowdowns();
            damageIncreasingUltIsActive = false;
        }
    }

    public void BossDeath()
    {
        if (!playerDead)
        {           
            boss.curBossState.curBossSkill.StopSkill();

            boss.stunTimerUIText.gameObject.SetActive(false);

            bossDead = true;           
            boss.enabled = false;
            playerController.enabled = false;
            playerController.animator.SetBool("Moves", false);
            playerController.animator.SetBool("Sword Attack", false);
            playerController.animator.SetBool("Magic Attack", false);
            playerController.canSaing = false;
            playerIsInvulnerable = true;

            // Stages below 8 switch to the stage-change animation, and stage 8 and above play the
            // final one.
            if (boss.numOfCurState < 8) // воскресает
            {
                boss.anim.runtimeAnimatorController = boss.bossChangeStageController;
                cameraFollow.EnableCinematicCameraMode();
            }
            else // конечный бос, воскрешение не 
            {
                boss.anim.runtimeAnimatorController = boss.bossFinalController;
                cameraFollow.EnableFinalCameraMode();

                // Finishing the final stage stores 1000000 as the max score, overwriting any
                // earlier value.
                PlayerPrefs.SetInt("Max Score", 1000000);
            }           
        }
    }

    IEnumerator ChangePlayerDamageMaterial()
    {
        SpriteRenderer sr = player.GetComponent<SpriteRenderer>();

        // Ten steps alternate waits of 0.22 s and 0.11 s, 1.65 s in total. Invulnerability is set
        // at step 0 and cleared at step 9, which gives about 1.54 s.
        for (int i = 0; i < 10; i++)
        {
            if (i == 0)
            {
                playerIsInvulnerable = true;
            }
            else if (i == 9)
            {
                playerIsInvulnerable = false;
                if (damageIncreasingUltIsActive)
                {
                    playerUltSettings.ChangePlayerColorForDamageIncreasingUlt();
                }
            }

            // While the damage-increasing ultimate is active, the timing is kept but no colour is
            // written, so its tint survives.
            if (!damageIncreasingUltIsActive)
            {
                if (i % 2 == 0)
                {
                    sr.color = new Color32(200, 200, 200, 255);
                    yield return new WaitForSeconds(0.22f);
                }
                else
                {
                    sr.color = new Color(0.5f, 0.5f, 0.5f);
                    yield return new WaitForSeconds(0.11f);
                }
            }            
            else
            {
                yield return new WaitForSeconds(i % 2 == 0 ? 0.22f : 0.11f);
            }
        }
    }

    IEnumerator ChangeBossDamageMaterial()
    {
        SpriteRenderer sr = boss.GetComponent<SpriteRenderer>();

        // Tints the boss red for 0.15 s, then restores its grey tint.
        for (int i = 0; i < 2; i++)
        {
            if (i == 0)
            {
                sr.color = new Color32(220, 80, 80, 255);
            }
            else
            {
                sr.color = new Color(0.5f, 0.5f, 0.5f);
            }
            yield return new WaitForSeconds(0.15f);
        }
    }

    public void PlayerRelive()
    {       
        if (_playerGhostOb != null)
        {
            // A ghost more than 5 units above the player is moved to 3 units above, which shortens
            // its descent.
            if (_playerGhostOb.transform.position.y > player.transform.position.y + 5f)
            {
                _playerGhostOb.transform.position = 
                    new Vector3(_playerGhostOb.transform.position.x, player.transform.position.y + 3f, _playerGhostOb.transform.position.z);               
            }
            _playerGhostController.SetDirectionOfFlight(PlayerGhostController.direction.Down);
            audios.defaultSnapshot.TransitionTo(6f);
            soundManager.PlaySound(10);

            if (playerUltSettings.numOfChoosedUltimate == 4) //for damage-increased ultimate
            {
                playerUltSettings.EndIncreasingPlayerDamage();
            }

            foreach (GameObject ob in poolManager.pooledElements[10].pooledObjectsList)
            {
                poolManager.DestroyPooledObject(ob);
            }
        }
    }    

    public void SetPlayerOperability(bool enable)
    {
        SpriteRenderer sr = player.GetComponent<SpriteRenderer>();
        Rigidbody2D rb = player.GetComponent<Rigidbody2D>();
        
        _playerAnim.SetBool("Dead", !enable);

        // A dead or disabled player is moved to the Player Skeleton layer; re-enabling returns it
        // to Characters Back.
        sr.sortingLayerName = enable == false  ? "Player Skeleton" : "Characters Back";

        playerController.enabled = enable;

        rb.isKinematic = !enable;

        // Operability and the dead flag are tied together, so calling this with true also revives
        // the player logically.
        playerDead = !enable;
        playerController.canSaing = enable;
    }

    public void Pause()
    {
        // Resuming restores timeScale 1 and gives the frame back its gameplay position and size.
        if (onPause)
        {
            Time.timeScale = 1;
            audios.defaultSnapshot.TransitionTo(1f);

            _OOCUIScreenAnim.SetBool("Pause", false);
            OOCUIScreen.GetComponent<RectTransform>().anchoredPosition = new Vector3(7f, 110f, 0f);
            OOCUIScreen.GetComponent<RectTransform>().sizeDelta = new Vector2(1900f, 1200f);
            frontUICanvas.FindChild("Gameplay UI").gameObject.SetActive(true);
            frontUICanvas.FindChild("Pause UI").gameObject.SetActive(false);

            cameraFollow.SwitchOffPauseCameraMode();
        }
        else
        {
            audios.pauseSnapshot.TransitionTo(1f);

            _OOCUIScreenAnim.SetBool("Pause", true);
            frontUICanvas.FindChild("Gameplay UI").gameObject.SetActive(false);
            frontUICanvas.FindChild("Pause UI").gameObject.SetActive(true);
            // The player is drawn on the skeleton layer while the pause UI is shown.
            player.GetComponent<SpriteRenderer>().sortingLayerName = "Player Skeleton";

            cameraFollow.EnablePauseCameraMode();
        }

        onPause = !onPause;
    }

    public void Restart()
    {
        Time.timeScale = 1f;
        // Both scene loads reset timeScale first, because pausing, SkipIntro or the debug toggle
        // may have left it changed.
        Application.LoadLevel("Start Room");
        audios.defaultSnapshot.TransitionTo(1f);
    }

    public void ExitToMenu()
    {
        Time.timeScale = 1f;
        Application.LoadLevel("Main Menu");
        audios.defaultSnapshot.TransitionTo(1f);
    }

    public void CreateGhost()
    {
        _playerGhostOb = Instantiate(playerGhost, player.transform.position, Quaternion.identity) as GameObject;

        _playerGhostAnim = _playerGhostOb.GetComponent<Animator>();
        _playerGhostController = _playerGhostOb.GetComponent<PlayerGhostController>();

        // Range with int bounds excludes 30, so flight type 1 has a 1 in 30 chance.
        int flightType = UnityEngine.Random.Range(0, 30);

        if (flightType == 0)
        {
            _playerGhostAnim.SetInteger("Flight Type", 1);
        }
        else
        {
            _playerGhostAnim.SetInteger("Flight Type", 0);
        }     
    }

    public void SkipIntro()
    {
        // The intro runs 20 times faster; restarting the background music right away overrides the
        // delayed start set in Start.
        Time.timeScale = 20f;
        inputManager.UIElements.skipIntro.gameObject.SetActive(false);
        audios.introMusic.Stop();
        audios.backgroundMusic.Stop();
        audios.backgroundMusic.Play();
    }
}
