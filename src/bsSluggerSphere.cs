/*
 * Boss skill that fires one shell at the player. The constructor reads its shell speed and
 * animation speed from the current stage's skill settings. StartSkill starts skill animation 2,
 * and AnimationAction spawns the shell once, at a spawn point picked from the boss's facing.
 */
using UnityEngine;

public class bsSluggerSphere : BossSkill
{
    private Vector3 primaryPlayerPos;

    private bool functionIsCalled;
    private float bossAnimSpeed;
    private float shellMoveSpeed;

    public bsSluggerSphere()
    {
        functionIsCalled = false;

        // Parameters are read here via CurrentValue, so they reflect SkillsSettings.StageNumber at
        // the moment the skill is constructed.
        var skillSettingsList = skillSettings["Slugger Sphere"];

        shellMoveSpeed = skillSettingsList["Shell Move Speed"].CurrentValue;
        bossAnimSpeed = skillSettingsList["Boss Anim Speed"].CurrentValue;
    }

    public override void StartSkill()
    {
        base.StartSkill();

        boss.anim.SetInteger("Skill Number", 2);
        boss.anim.SetTrigger("Skill");
        boss.anim.speed = bossAnimSpeed;
    }

    public override void AnimationAction()
    {
        // Fires once per instance, and only while this instance is the boss's current skill, so
        // repeated or stale animation events spawn nothing more.
        if (!functionIsCalled && boss.curBossState.curBossSkill == this) {
            var shellOffset = Vector3.zero;

            var animVelX = boss.anim.GetFloat("Velocity X");
            var animVelY = boss.anim.GetFloat("Velocity Y");
            var spawnPoints = boss.transform.FindChild("Spawn Points");

            // The dominant axis of the animator velocity picks the side, with ties going vertical
            // and zero counting as up or right. For example, X −0.8 and Y 0.5 picks the left spawn
            // point.
            if (Mathf.Abs(animVelY) >= Mathf.Abs(animVelX))
            {
                if (animVelY >= 0)
                {
                    shellOffset = spawnPoints.FindChild("Up Shell Spawn Point").localPosition;
                }
                else
                {
                    shellOffset = spawnPoints.FindChild("Down Shell Spawn Point").localPosition;
                }
            }
            else
            {
                if (animVelX >= 0)
                {
                    shellOffset = spawnPoints.FindChild("Right Shell Spawn Point").localPosition;
                }
                else
                {
                    shellOffset = spawnPoints.FindChild("Left Shell Spawn Point").localPosition;
                }
            }

            // Pool index 19, launched from the chosen spawn point toward the player's position at
            // this moment.
            var shell = CastEnemyShell(19, boss.transform.position + shellOffset, player.transform.position);
            shell.GetComponent<StdEnemyShell>().ChangeSpeed(shellMoveSpeed);

            functionIsCalled = true;
        }
    }

    public override void EndSkill()
    {
        base.EndSkill();
    }
}
