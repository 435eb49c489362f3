using UnityEngine;

/// <summary>
/// Босс создает вращающийся луч смерти и поворачивается вслед за ним, периодически меняя сторону вращения луча в сторону игрока.
/// </summary>
public class bsDeathRay : BossSkill
{
    /// <summary>
    /// Сторона вращения луча (true-против часовой, false-по часовой).
    /// </summary>
    public bool rotateDirection;
    /// <summary>
    /// Направление луча.
    /// </summary>
    public Vector3 rayDirection;
    /// <summary>
    /// Угловая скорость луча смерти.
    /// </summary>
    public float rayRotationSpeed;
    private bool functionIsCalled;
    private bool canRotateRay;
    private GameObject ray;
    private float fullTimeOfSkill;
    /// <summary>
    /// Период пересчета стороны вращения луча.
    /// </summary>
    public float changeRotationSideTime;
    private float timerChangingDirRot;
    private bool dirRot;
    private float curSpeed;
    private int countChangingRorDir;
    public float maxSpeed = 0.9f;
    private float timerToStartRotate;
    private Vector3 directionToPlayer;

    /// <summary>
    /// Reads the rotation speed and the interval for re-choosing the turn direction. maxSpeed is
    /// not taken from the settings.
    /// </summary>
    public bsDeathRay()
    {
        SkillParameters param = skillSettings["Death Ray"];
        rayRotationSpeed = param["Ray Rotation Speed"].CurrentValue;
        changeRotationSideTime = param["Change Rotation Side Time"].CurrentValue;
    }

    /// <summary>
    /// StartSkill locks the boss's turning and picks a duration of 3 to 6 seconds. AnimationAction
    /// spawns the ray facing rayDirection, and UpdateSkill waits one second before sweeping it.
    /// </summary>
    public override void StartSkill()
    {
        base.StartSkill();
        boss.anim.SetInteger("Skill Number", 11);
        boss.anim.SetTrigger("Skill");
        // Locking the boss's turning lets RotateBoss set the facing without interference. EndSkill
        // must clear this lock.
        boss.blockBossTurn = true;
        //Изначальное направление луча - в сторону игрока.
        rayDirection = (player.transform.position - boss.transform.position).normalized;
        fullTimeOfSkill = Random.Range(3f, 6f);
    }

    public override void UpdateSkill()
    {
        // The ray stays null until the animation event spawns it, so UpdateSkill does nothing
        // until then.
        if (ray != null)
        {
            // A one-second delay runs before the sweep begins. The skill timer starts only once
            // rotation is allowed.
            if (timerToStartRotate > 0f)
            {
                timerToStartRotate -= Time.deltaTime;
                if (timerToStartRotate < 0)
                    canRotateRay = true;
            }
            if (canRotateRay)
            {
                rayDirection = (ray.transform.rotation * Vector3.up).normalized;
                // The vector is boss minus player, so it points from the player toward the boss.
                directionToPlayer = (boss.transform.position - player.transform.position).normalized;
                timerChangingDirRot -= Time.deltaTime;
                if (timerChangingDirRot <= 0f)
                {
                    // The z component of the 2D cross product gives the side. For example, a ray
                    // of (1, 0) and a vector of (0, 1) give z=1, so dirRot is false and the ray
                    // turns clockwise.
                    float z = rayDirection.x * directionToPlayer.y - rayDirection.y * directionToPlayer.x;
                    dirRot = z < 0;
                    // The timer starts at 0, so the first rotating frame chooses a side at once.
                    // After that, the side is chosen again every changeRotationSideTime seconds.
                    timerChangingDirRot = changeRotationSideTime;
                }
                // The boss's facing follows the ray every frame.
                RotateBoss(rayDirection);
                curSpeed = rayRotationSpeed;
                if (dirRot)
                {
                    ray.transform.Rotate(new Vector3(0, 0, 1), curSpeed * Time.deltaTime);
                } else
                {
                    ray.transform.Rotate(new Vector3(0, 0, 1), -curSpeed * Time.deltaTime);
                }

                fullTimeOfSkill -= Time.deltaTime;
                // Checking blockBossTurn means EndSkill runs only once, because EndSkill clears
                // that lock.
                if (fullTimeOfSkill < 0 && boss.blockBossTurn)
                {
                    canRotateRay = false;
                    EndSkill();
                }
            }
        }
    }

    public override void EndSkill()
    {
        // Any exception from these calls is swallowed, for example when the ray was never spawned.
        // The turn lock and base.EndSkill still run.
        try
        {
            ray.transform.GetChild(0).GetComponent<Animator>().SetTrigger("Death Ray Stop");
            // The trigger is set only if it is not already set, so it is not queued twice.
            if (!boss.anim.GetBool("Skill Event Message"))
                boss.anim.SetTrigger("Skill Event Message");
        }
        catch { }
        boss.blockBossTurn = false;
        base.EndSkill();
    }

    public void RotateBoss(Vector3 dir)
    {
        boss.direction = dir;
        boss.anim.SetFloat("Velocity X", dir.x);
        boss.anim.SetFloat("Velocity Y", dir.y);
    }

    public override void AnimationAction()
    {
        if (!functionIsCalled)
        {
            if (boss.curBossState.curBossSkill == this)
            {
                float targetAngle = Mathf.Atan2(rayDirection.y, rayDirection.x) * Mathf.Rad2Deg;
                ray = poolManager.GetPooledObject(15);
                ray.transform.position = boss.transform.position;
                ray.transform.rotation = Quaternion.Euler(0, 0, targetAngle - 90);
                ray.SetActive(true);
                timerToStartRotate = 1;
                functionIsCalled = true;
            }
        }
    }
}
