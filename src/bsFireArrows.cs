/*
 * A one-time ring of 16 arrows fired out from the boss. StartSkill plays animation 4, and the
 * first matching AnimationAction fires them all, each rotated 22.5 degrees from the last.
 */
using UnityEngine;

/// <summary>
/// Босс создает 16 стрел по кругу вокруг себя, разлетающихся во все стороны.
/// </summary>
public class bsFireArrows : BossSkill
{
    /// <summary>
    /// Изначальная позиция игрока, как цель для создания боеприпасов.
    /// </summary>
    private Vector3 primaryPlayerPos;
    /// <summary>
    /// Stops repeated animation events from firing a second ring from the same instance.
    /// </summary>
    private bool functionIsCalled;
    private float bossAnimSpeed;
    private float shellMoveSpeed;

    public bsFireArrows()
    {
        functionIsCalled = false;

        SkillParameters param = skillSettings["Fire Arrows"];
        shellMoveSpeed = param["Shell Move Speed"].CurrentValue;
        bossAnimSpeed = param["Boss Anim Speed"].CurrentValue;
    }

    public override void StartSkill()
    {
        base.StartSkill();
        boss.anim.SetInteger("Skill Number", 4);
        boss.anim.SetTrigger("Skill");
        boss.anim.speed = bossAnimSpeed;
    }

    public override void AnimationAction()
    {
        if (!functionIsCalled)
        {
            if (boss.curBossState.curBossSkill == this)
            {
                Vector3 arrowSpawnPoint = Vector3.zero;
                Quaternion q;
                // i runs from 1 to 16, so the angles are 22.5 through 360 degrees. 360 is the same
                // direction as 0, so the circle is covered evenly.
                for (int i = 1; i < 17; i++)
                {
                    q = Quaternion.Euler(new Vector3(0, 0, i * 22.5f));
                    // Each arrow starts one unit out from the boss along its own direction, so it
                    // does not spawn on the boss's centre.
                    arrowSpawnPoint = q * Vector3.up;
                    // This overload takes a rotation instead of a target, so each arrow keeps its
                    // angle from the ring.
                    GameObject shell = CastEnemyShell(3,
                        boss.transform.position + arrowSpawnPoint, q);
                    shell.GetComponent<StdEnemyShell>().ChangeSpeed(shellMoveSpeed);
                }
                Camera.main.GetComponent<MainCameraShaking>().AddImpulse(Vector3.up, 3);
                functionIsCalled = true;
            }
        }
    }

    public override void EndSkill()
    {
        base.EndSkill();
    }
}
