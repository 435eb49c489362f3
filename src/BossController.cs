using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class BossController : MonoBehaviour
{
    // private fields
    private float _timerBossIdle;
    private float _timerMoveCameraShaking;
    private int _numberCurAction;             
    private int _countActions;                
    private Vector3 _moveTargetPos;           
    private Vector3 _moveDir;                 
    private MainCameraShaking _mainCameraShaking;
    private PlayerController _player;          // reference to the player controller instance
    private int _countFunctionCalls = 0;
    private BossSkill lastBossSkill;
    // public fields; visible in inspector
    public BossStatesAssets bossStatesAssets;

    public RuntimeAnimatorController bossStartAnimatorController;
    public RuntimeAnimatorController bossAnimatorController;
    public RuntimeAnimatorController bossChangeStageController;
    public RuntimeAnimatorController bossFinalController;
    public GameObject splitEffect;
    public float moveSpeed;
    public bool blockBossTurn;                 // can the boss turn or not
    public bool isStunned;                     // is boss stunned or not
    public int numOfCurState;                  // number of the current state, 1 is the first state
    public int countOfStagesWhichRewardReceived; // what player reward will receive when he will win the stage
    public Text stageTableNumText;             // text UI element from LevelPopup (indicate the number of the current stage)
    public int curReliveCost;
    public Text stunTimerUIText;
    public int[] stagesOrder;                  // current random stages order 

    public string[] newbsStageOrders;

    // hide in inspector public fields
    [HideInInspector]
    public Vector3 direction;                      // boss look direction
    [HideInInspector]
    public GameManager gameManager;                // reference to the gamemanager instance
    [HideInInspector]
    public Animator anim;                          // this boss animator component
    [HideInInspector]
    public Rigidbody2D rigidbody2D;                // this boss rigidbody2d component
    [HideInInspector]
    public bool isMoved;
    [HideInInspector]
    public float stunTimer;                        // remaining stun time
    [HideInInspector]
    public BossState curBossState;                 // current boss state 
    [HideInInspector]
    public PictographController pictograph;       // reference to the pictograph controller singleton instance
    [HideInInspector]
    public ParticleSystem verbalRunes;             // boss particle emitter with rised runes when bosses speaks

    void Awake()
    {
        anim = GetComponent<Animator>();
        rigidbody2D = GetComponent<Rigidbody2D>();
        anim.runtimeAnimatorController = bossStartAnimatorController;
        _player = FindObjectOfType<PlayerController>();
        gameManager = FindObjectOfType<GameManager>();
        pictograph = FindObjectOfType<PictographController>();
        _mainCameraShaking = Camera.main.GetComponent<MainCameraShaking>();
        verbalRunes = transform.FindChild("Verbal Runes").GetComponent<ParticleSystem>();

        gameManager.bossHP = gameManager.maxBossHP;
        curReliveCost = 1;

        // if no order of stages was received, set it here
        if (stagesOrder.Length == 0) SetStageOrder();
    }

    void OnEnable()
    {
        anim.runtimeAnimatorController = bossAnimatorController;
    }

    void Update()
    {
        if (curBossState.curBossSkill != null && curBossState.curBossSkill != lastBossSkill)
        {
            lastBossSkill = curBossState.curBossSkill;
        }
        
        // stun timer
        if (isStunned)
        {
            stunTimer -= Time.deltaTime;
            stunTimerUIText.text = Math.Round(stunTimer, 1).ToString();

            if (stunTimer < 0)
            {
                Unstun();
            }
        }
    }

    void FixedUpdate()
    {
        Turn();
        Move();                                   // check if move flag is true, so move boss to ohter place
        if (!gameManager.playerDead) curBossState.UpdateState();
    }

    // turn boss sprite to target instance
    void Turn()
    {
        if (!blockBossTurn)
        {
            if (isMoved) direction = _moveDir;
            else direction = (_player.transform.position - transform.position).normalized;
            anim.SetFloat("Velocity X", direction.x);
            anim.SetFloat("Velocity Y", direction.y);
        }
    }

    public void StartMove(Vector3 moveTargetPos)
    {
        ChangeTargetMovePos(moveTargetPos);
        anim.SetBool("Moves", true);
        isMoved = true;
    }

    public void ChangeTargetMovePos(Vector3 moveTargetPos)
    {
        _moveTargetPos = moveTargetPos;
        _moveDir = (_moveTargetPos - transform.position).normalized;
    }

    public void StopMove()
    {
        anim.SetBool("Moves", false);
        isMoved = false;
    }

    // move boss to poit corresponding to the specific skill (in the move to skill cast position skill status)
    public void Move()
    {
        if (isMoved)
        {
            Vector3 posDiff = new Vector3(_moveDir.x, _moveDir.y) * moveSpeed * Time.fixedDeltaTime;
            rigidbody2D.MovePosition(transform.position + posDiff);
            _timerMoveCameraShaking -= Time.deltaTime;
            if (_timerMoveCameraShaking < 0)
            {
                _mainCameraShaking.AddImpulse(Vector3.up, 1.0f);
                _timerMoveCameraShaking = 0.5f;
            }
        }
    }

    //  stun boss for the given duration and start boss stunned anim 
    public void Stun(float duration)
    {
        if (!isStunned)
        {
            isStunned = true;
            stunTimer = duration;
            anim.SetBool("Stun", true);
            splitEffect.SetActive(false);

            if (curBossState.curBossSkill != null) curBossState.curBossSkill.StopSkill();

            if (!gameManager.bossDead)
            {
                stunTimerUIText.rectTransform.position = transform.position;
                stunTimerUIText.gameObject.SetActive(true);
            }
        }
    }

    public void Unstun()
    {
        isStunned = false;
        anim.SetBool("Stun", false);
        stunTimerUIText.gameObject.SetActive(false);

        if (gameManager.playerUltSettings.numOfChoosedUltimate == 1)
        {
            gameManager.playerUltSettings.canUltPointsAccumulation = true;
        }
	}

    public void EndSkillAnimation()
    {
        curBossState.curBossSkill.EndSkill();
    }

    public void CallSkillAnimationAction()
    {
        if (!isStunned) curBossState.curBossSkill.AnimationAction();
    }

    public void ChangeState(BossState stage = null)
    {
        if (stage == null)
        {
            Unstun();

            switch (stagesOrder[numOfCurState - 1])
            {
                case 1:
                    curBossState = new AstralStage();
                    break;
                case 2:
                    curBossState = new DeathRaysStage();
                    break;
                case 3:
                    curBossState = new InfernalStage();
                    break;
                case 4:
                    curBossState = new PeaksStage();
                    break;
                case 5:
                    curBossState = new ReboundingStage();
                    break;
                case 6:
                    curBossState = new RunningStage();
                    break;
                case 7:
                    curBossState = new SkullsStage();
                    break;
                case 8:
                    curBossState = new SpiralShellsStage();
                    break;
            }
        }
        else
        {
            curBossState = stage;
        }

        curReliveCost = (int)(1.7f * (13 + Mathf.Pow(3, 0.6416f * numOfCurState)));
        gameManager.inputManager.SetStageTableNum(numOfCurState);
        pictograph.ChangeSelectedRune(curBossState.pictographRuneNumOfThisStage);
        SkillsSettings.StageNumber = numOfCurState;
    }

    public void StartBossStage()
    {
        curBossState.StartState();
    }

    // stages order :
    public void SetStageOrder()
    {
        // array of types of stages
        stagesOrder = new int[8];
        int count = 8;

        int playerGameNum = PlayerPrefs.GetInt("New Player Game Number", 1);

        // first games use the predefined orders :
        if (playerGameNum <= newbsStageOrders.Length)
        {
            PlayerPrefs.SetInt("New Player Game Number", playerGameNum + 1);

            for (int i = 0; i < 8; i++)
            {
                stagesOrder[i] = int.Parse(newbsStageOrders[playerGameNum - 1][i].ToString());
            }
        }
        else
        {
            List<int> types = new List<int>();
            for (int i = 0; i < count; i++)
                types.Add(i + 1);

            // random by uniform law shuffle
            for (int i = 0; i < stagesOrder.Length; i++)
            {
                stagesOrder[i] = types[Random.Range(0, count)];

                count--;

                types.RemoveAt(types.FindIndex(n => n == stagesOrder[i]));
            }
        }
    }
}
