/*
 * Boss skill that fires repeated rings of twelve shells around the boss. The wave count is random,
 * or fixed by the second constructor. Each animation event fires one ring and shakes the camera,
 * and the event after the last wave ends the skill.
 */
using UnityEngine;

public class bsSpiralShellsTurn : BossSkill
{
    private Vector3 curPlayerPos;

    private int maxWavesCount;
    private int curWavesCount;
    private int functionCallsCount;
    private int animEventCallsCount;
    private float bossAnimSpeed;
    private float shellMoveSpeed;

    public bsSpiralShellsTurn()
    {
        functionCallsCount = 0;
        // The integer overload excludes its maximum, so this yields 5 to 9 waves.
        maxWavesCount = Random.Range(5, 10);
        curWavesCount = 0;

        var skillSettingsList = skillSettings["Spiral Shells Turn"];

        shellMoveSpeed = skillSettingsList["Shell Move Speed"].CurrentValue;
        bossAnimSpeed = skillSettingsList["Boss Anim Speed"].CurrentValue;
    }

    public bsSpiralShellsTurn(int fireballsCount)
    {
        functionCallsCount = 0;
        maxWavesCount = fireballsCount;
        curWavesCount = 0;

        var skillSettingsList = skillSettings["Spiral Shells Turn"];

        shellMoveSpeed = skillSettingsList["Shell Move Speed"].CurrentValue;
        bossAnimSpeed = skillSettingsList["Boss Anim Speed"].CurrentValue;
    }

    public override void StartSkill()
    {
        base.StartSkill();
        
        boss.anim.SetInteger("Skill Number", 17);
        boss.anim.SetTrigger("Skill");
        boss.anim.speed = bossAnimSpeed;
    }

    public override void AnimationAction()
    {
        // Ignores events once the skill is complete or after another skill has become current.
        if (boss.curBossState.curBossSkill == this && !skillComplited)
        {
            if (curWavesCount < maxWavesCount)
            {
                var shellOffset = Vector3.zero;
                Quaternion shellRot;

                var rotStep = 30f;
                // Directions are rotStep/2 + i·rotStep for i = 1..12: 45°, 75°, … up to 375°
                // (15°), i.e. twelve directions 30° apart. Each shell starts one unit from the
                // boss along its direction.
                for (int i = 1; i < 13; i++)
                {
                    shellRot = Quaternion.Euler(0, 0, rotStep / 2 + i * rotStep);
                    shellOffset = shellRot * Vector3.up;
                    var shell = CastEnemyShell(33, boss.transform.position + shellOffset, shellRot);
                    shell.GetComponent<StdEnemyShell>().ChangeSpeed(shellMoveSpeed);
                }

                Camera.main.GetComponent<MainCameraShaking>().AddImpulse(Vector3.up, 3f);
            }
            else
            {
                // The count still increments after this, so with 5 waves, events 1–5 fire rings
                // and event 6 ends the skill.
                EndSkill();
            }
            curWavesCount++;
        }
    }

    public override void EndSkill()
    {
        // Sets the trigger only if GetBool reports it false, so it is not set twice before
        // base.EndSkill() runs.
        if (!boss.anim.GetBool("Skill Event Message"))
        {
            boss.anim.SetTrigger("Skill Event Message");
        }
        base.EndSkill();
    }
}
