/*
 * A boss skill that fires a fan of three shells at the player. The shells are either arrows or
 * ordinary fireballs. StartSkill picks the animation, and AnimationAction spawns the shells one
 * time only, from the boss's spawn point that faces its current heading.
 */
using UnityEngine;

public class bsCast3SmallShells : BossSkill
{
    /// <summary>
    /// Изначальная позиция игрока, как цель для создания боеприпасов.
    /// </summary>
    private Vector3 primaryPlayerPos;
    private bool functionIsCalled;

    /// <summary>
    /// Selects both the animation (Skill Number 7 or 1) and the pool index (3 or 1).
    /// </summary>
    private bool castArrows;

    private float bossAnimSpeed;
    private float shellMoveSpeed;

    //Булевская перемнная отвечает за то, какие боеприпасы босс создаст.
    //Если false, то босс создаст обычные снаряды, если true, то босс создает стрелы.
    public bsCast3SmallShells(bool castArrowsOrFireballs)
    {
        // A new skill object must be constructed for each cast, because nothing resets this flag
        // once it is set.
        functionIsCalled = false;
        castArrows = castArrowsOrFireballs;

        // Settings are read once, when the skill is constructed. Later changes to skillSettings do
        // not affect an existing instance.
        SkillParameters param = skillSettings["Cast 3 Small Shells"];
        shellMoveSpeed = param["Shell Move Speed"].CurrentValue;
        bossAnimSpeed = param["Boss Anim Speed"].CurrentValue;
    }

    public override void StartSkill()
    {
        base.StartSkill();
        if (castArrows)
            boss.anim.SetInteger("Skill Number", 7);
        else
            boss.anim.SetInteger("Skill Number", 1);
        boss.anim.speed = bossAnimSpeed;
        boss.anim.SetTrigger("Skill");
    }

    public override void AnimationAction()
    {
        if (!functionIsCalled)
        {
            // The guard ignores animation events that arrive while a different skill is current on
            // the boss.
            if (boss.curBossState.curBossSkill == this)
            {
                Vector3 boltSpawnPoint = Vector3.zero;
                float boss_speed_x = boss.anim.GetFloat("Velocity X");
                float boss_speed_y = boss.anim.GetFloat("Velocity Y");
                Transform spawns_tr = boss.transform.FindChild("Spawn Points");
                // The dominant axis of the animator's velocity chooses the spawn point. Ties go to
                // the vertical axis, and zero counts as positive. For example, velocity (0.3,
                // -0.8) gives the Down point, and (0, 0) gives the Up point.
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

                // The aim is taken from the spawn point, not from the boss's centre, so the shots
                // line up with where they appear.
                Vector3 dir = (player.transform.position - (boss.transform.position + boltSpawnPoint)).normalized;
                float targetAngle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

                for (int i = 0; i < 3; i++)
                {
                    GameObject shell;
                    if (castArrows)
                        shell = poolManager.GetPooledObject(3);
                    else
                        shell = poolManager.GetPooledObject(1);
                    shell.transform.position = boss.transform.position + boltSpawnPoint;
                    // The offsets are 70, 90 and 110 degrees. For i=1 the rotation is
                    // targetAngle-90, which turns local up onto dir. Shells 0 and 2 sit 20 degrees
                    // to either side of it.
                    shell.transform.rotation = Quaternion.Euler(0, 0, targetAngle - (70 + i * 20));
                    shell.GetComponent<StdEnemyShell>().ChangeSpeed(shellMoveSpeed);
                    shell.SetActive(true);
                }
                functionIsCalled = true;
            }
        }
    }

    public override void EndSkill()
    {
        base.EndSkill();
    }
}
