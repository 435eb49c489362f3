/*
 * A boss skill that fires one big fireball at the player. StartSkill plays skill animation 2, and
 * the first matching AnimationAction fires the fireball from the spawn point chosen by the boss's
 * heading. The shell's speed then comes from the settings.
 */
using UnityEngine;

public class bsCastBigFireball : BossSkill
{
    /// <summary>
    /// Изначальная позиция игрока, как цель для создания боеприпасов.
    /// </summary>
    private Vector3 primaryPlayerPos;
    /// <summary>
    /// This flag is set once and never cleared, so each instance fires only one time.
    /// </summary>
    private bool functionIsCalled;
    private float bossAnimSpeed;
    private float shellMoveSpeed;

    public bsCastBigFireball()
    {
        functionIsCalled = false;

        SkillParameters param = skillSettings["Cast Big Fireball"];
        shellMoveSpeed = param["Shell Move Speed"].CurrentValue;
        bossAnimSpeed = param["Boss Anim Speed"].CurrentValue;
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
        // Later animation events for this instance do nothing, even if the animation sends more
        // than one.
        if (!functionIsCalled)
        {
            if (boss.curBossState.curBossSkill == this)
            {
                Vector3 boltSpawnPoint = Vector3.zero;
                float boss_speed_x = boss.anim.GetFloat("Velocity X");
                float boss_speed_y = boss.anim.GetFloat("Velocity Y");
                Transform spawns_tr = boss.transform.FindChild("Spawn Points");
                // The spawn side is chosen the same way as in the other casting skills: whichever
                // velocity axis is larger wins, and ties and zero go to Up.
                if (Mathf.Abs(boss_speed_y) >= Mathf.Abs(boss_speed_x))
                {
                    if (boss_speed_y >= 0)
                        boltSpawnPoint = spawns_tr.FindChild("Up Shell Spawn Point").localPosition;
                    else
                        boltSpawnPoint = spawns_tr.FindChild("Down Shell Spawn Point").localPosition;
                }
                else
                {
                    if (boss_speed_x >= 0)
                        boltSpawnPoint = spawns_tr.FindChild("Right Shell Spawn Point").localPosition;
                    else
                        boltSpawnPoint = spawns_tr.FindChild("Left Shell Spawn Point").localPosition;
                }
                // Pool index 2 is passed with the start position and the player's current position
                // as the target. CastEnemyShell returns the shell so its speed can be adjusted.
                GameObject go = CastEnemyShell(2,
                    boss.transform.position + boltSpawnPoint, player.transform.position, true);
                // The speed is applied after CastEnemyShell returns, so it overrides whatever
                // speed the pooled shell carried before.
                go.GetComponent<StdEnemyShell>().ChangeSpeed(shellMoveSpeed);
                functionIsCalled = true;
            }
        }
    }

    public override void EndSkill()
    {
        base.EndSkill();
    }
}
