/*
 * Fires repeated rings of 16 arrows, one ring for each matching animation event. Every other ring
 * is shifted by half a step. Once maxWavesCount rings have been fired, the next event ends the
 * skill.
 */
using UnityEngine;

public class bsFireArrowsTurn : BossSkill
{
    private Vector3 curPlayerPos;
    private int maxWavesCount;
    private int curWavesCount;
    private int functionCallsCount;
    private int animEventCallsCount;
    private bool isOffseted;

    private float bossAnimSpeed;
    private float shellMoveSpeed;

    /// <summary>
    /// Конструктор создает круговую атаку, каждая волна создает 16 стрел, со смещением и без. Кол-во волн определяется рандомом от 3 до 9.
    /// </summary>
    public bsFireArrowsTurn()
    {
        functionCallsCount = 0;
        // The integer Random.Range excludes its upper bound, so this gives 3 to 9 waves.
        maxWavesCount = Random.Range(3, 10);
        curWavesCount = 0;

        SkillParameters param = skillSettings["Fire Arrows Turn"];
        shellMoveSpeed = param["Shell Move Speed"].CurrentValue;
        bossAnimSpeed = param["Boss Anim Speed"].CurrentValue;
    }

    /// <summary>
    /// Другой конструктор умения - кол-во волн указывается при создании.
    /// </summary>
    /// <param name="fireballsCount">Количество волн.</param>
    public bsFireArrowsTurn(int fireballsCount)
    {
        // The count is taken as given. A value of 0 or less makes the first event end the skill
        // without firing.
        functionCallsCount = 0;
        maxWavesCount = fireballsCount;
        curWavesCount = 0;

        SkillParameters param = skillSettings["Fire Arrows Turn"];
        shellMoveSpeed = param["Shell Move Speed"].CurrentValue;
        bossAnimSpeed = param["Boss Anim Speed"].CurrentValue;
    }

    public override void StartSkill()
    {
        base.StartSkill();
        boss.anim.SetInteger("Skill Number", 6);
        boss.anim.SetTrigger("Skill");
        boss.anim.speed = bossAnimSpeed;
    }

    public override void AnimationAction()
    {
        if (boss.curBossState.curBossSkill == this)
        {
            // skillComplited comes from the base class. It stops further events from firing or
            // ending the skill a second time.
            if (!skillComplited)
            {
                if (curWavesCount < maxWavesCount)
                {
                    Vector3 arrowSpawnPoint = Vector3.zero;
                    Quaternion q;
                    // isOffseted starts false, so waves 1, 3 and 5 use 0 degrees and waves 2 and 4
                    // use 11.25 degrees. This places the gaps of one ring between the arrows of
                    // the ring before.
                    float offset = isOffseted ? 11.25f : 0;
                    isOffseted = !isOffseted;
                    for (int i = 1; i < 17; i++)
                    {
                        q = Quaternion.Euler(new Vector3(0, 0, offset + i * 22.5f));
                        arrowSpawnPoint = q * Vector3.up;
                        GameObject shell = CastEnemyShell(3,
                            boss.transform.position + arrowSpawnPoint, q);
                        shell.GetComponent<StdEnemyShell>().ChangeSpeed(shellMoveSpeed);
                    }
                    Camera.main.GetComponent<MainCameraShaking>().AddImpulse(Vector3.up, 3);
                }
                else
                    EndSkill();
                curWavesCount++;
            }
        }
    }

    public override void EndSkill()
    {
        // Setting the trigger only when it is not already set avoids queuing it twice before
        // base.EndSkill runs.
        if (!boss.anim.GetBool("Skill Event Message"))
            boss.anim.SetTrigger("Skill Event Message");
        base.EndSkill();
    }
}
