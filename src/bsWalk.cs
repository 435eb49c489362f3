/*
 * Boss skill that walks the boss to a target point, either random or a clamped given position.
 * StartSkill hands the target to the boss's movement. UpdateSkill has no arrival test: it ends the
 * walk when progress stalls or the distance starts growing.
 */
using UnityEngine;

public class bsWalk : BossSkill
{
    /// <summary>
    /// Serves as the stopped flag; once true, UpdateSkill does nothing more.
    /// </summary>
    private bool primaryPlayerPosIsSet;
    private Vector3 primaryPlayerPos;
    private float distance;
    private float lastDistance;
    private float minDistance;

    private int countNotMovingStateCalls;

    private float bossMoveSpeed;

    public bsWalk(bool rnd, Vector3 targetPos)
    {
        primaryPlayerPosIsSet = false;
        minDistance = float.MaxValue;
        lastDistance = 0;
        countNotMovingStateCalls = 0;
        bossMoveSpeed = skillSettings["Walk"]["Boss Move Speed"].CurrentValue;

        // Both branches keep the target inside x [−4.5, 4.5], y [−4.8, 3.8], with z 0.
        if (rnd)
        {
            primaryPlayerPos = new Vector3(
                Random.Range(-4.5f, 4.5f),
                Random.Range(-4.8f, 3.8f),
                0
            );
        }
        else
        {
            primaryPlayerPos = new Vector3(
                Mathf.Clamp(targetPos.x, -4.5f, 4.5f),
                Mathf.Clamp(targetPos.y, -4.8f, 3.8f),
                0
            );
        }
    }

    public override void UpdateSkill()
    {
        if (!primaryPlayerPosIsSet)
        {
            distance = (boss.transform.position - primaryPlayerPos).magnitude;
            // This counts as no progress when the distance shrank by less than 0.05 since the last
            // call, including when it grew. On the first call lastDistance is 0, so that call
            // always counts. Eleven such calls in a row stop the walk.
            if (lastDistance - distance < 0.05f)
            {
                countNotMovingStateCalls++;
                if (countNotMovingStateCalls > 10)
                {
                    StopMove();
                }
            }
            else
            {
                countNotMovingStateCalls = 0;
            }

            if (minDistance > distance)
            {
                minDistance = distance;
            }
            else
            {
                // This catches overshoot: the walk stops once the boss is more than 0.3 farther
                // away than its closest approach.
                if (minDistance + 0.3f < distance)
                {
                    StopMove();
                }
            }
            lastDistance = distance;
        }
    }

    private void StopMove()
    {
        primaryPlayerPosIsSet = true;
        EndSkill();
    }

    public override void EndSkill()
    {
        base.EndSkill();
        boss.StopMove();
    }

    public override void StartSkill()
    {
        base.StartSkill();
        // The move speed is assigned only after StartMove has been given the target.
        boss.StartMove(primaryPlayerPos);
        boss.moveSpeed = bossMoveSpeed;
    }
}
