/*
 * Places a totem at a random point in the arena and passes it the shell speed. StartSkill chooses
 * the point and turns the boss toward it, and AnimationAction spawns the totem.
 */
using UnityEngine;

public class bsDividedTotem : BossSkill
{
    /// <summary>
    /// Позиция тотема деления.
    /// </summary>
    private Vector3 totemPos;
    private int functionCallsCount;

    private float shellMoveSpeed;
    private float totemAnimSpeed;

    public bsDividedTotem()
    {
        SkillParameters param = skillSettings["Divided Totem"];
        shellMoveSpeed = param["Shell Move Speed"].CurrentValue;
        totemAnimSpeed = param["Totem Anim Speed"].CurrentValue;
    }

    public override void StartSkill()
    {
        base.StartSkill();
        boss.anim.SetInteger("Skill Number", 3);
        // The totem's position is fixed here, before the animation plays, so the boss can face it.
        totemPos = new Vector3(Random.Range(-4f, 4f), Random.Range(-5f, 2.5f), 0);
        Vector3 dir = (totemPos - boss.transform.position).normalized;
        // Writing the animator velocity turns the boss's pose toward the totem.
        boss.anim.SetFloat("Velocity X", dir.x);
        boss.anim.SetFloat("Velocity Y", dir.y);
        boss.anim.SetTrigger("Skill");
        functionCallsCount = 0;
    }

    public override void AnimationAction()
    {
        // The counter makes only one call in every four act. The first call spawns and sets the
        // counter to 4, and the decrement brings it to 3. The next three calls count down to 0,
        // and the fifth call spawns again.
        if (functionCallsCount == 0)
        {
            if (boss.curBossState.curBossSkill == this)
            {
                GameObject totem = poolManager.GetPooledObject(20);
                totem.transform.position = totemPos;
                totem.transform.rotation = Quaternion.identity;
                totem.GetComponent<Animator>().speed = totemAnimSpeed;
                totem.GetComponent<DividedTotem>().shellSpeed = shellMoveSpeed;
                totem.SetActive(true);
            }
            // The camera shake and counter reset run even when this is not the current skill.
            Camera.main.GetComponent<MainCameraShaking>().AddImpulse(Vector3.up, 2);
            functionCallsCount = 4;
        }
        functionCallsCount--;
    }

    public override void EndSkill()
    {
        base.EndSkill();
    }
}
