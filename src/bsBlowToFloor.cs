using UnityEngine;

/// <summary>
/// Босс вначале направлется к игроку, а затем создает взрыв, напоминающей разлетание волны от взрыва.
/// </summary>
public class bsBlowToFloor : BossSkill
{
    /// <summary>
    /// Изначальная позиция игрока, как цель для движения босса.
    /// </summary>
    private Vector3 primaryPlayerPos;
    private bool functionIsCalled;
    /// <summary>
    /// Было ли записано изначальное положение игрока.
    /// </summary>
    private bool primaryPlayerPosIsSet = false;
    /// <summary>
    /// Таймер, ограничивающий время движения к игроку в данном скилле.
    /// </summary>
    private float moveTimer;
    /// <summary>
    /// Текущее расстояние до цели.
    /// </summary>
    private float distance;
    /// <summary>
    /// Предыдущее расстояние до цели.
    /// </summary>
    private float lastDistance = 0;
    /// <summary>
    /// Считает вызовы, в которых босс не приблизился к цели (если бос врезается в стену, например).
    /// </summary>
    private int countNotMovingStateCalls = 0;

    private float waveAnimSpeed;
    private float bossAnimSpeed;
    private float bossMoveSpeed;

    /// <summary>
    /// Начало умения.
    /// </summary>
    public override void StartSkill()
    {
        base.StartSkill();
        boss.StartMove(player.transform.position);
        boss.moveSpeed = bossMoveSpeed;
        moveTimer = 4f;
    }

    public bsBlowToFloor()
    {
        SkillParameters param = skillSettings["Blow To Floor"];
        waveAnimSpeed = param["Wave Anim Speed"].CurrentValue;
        bossAnimSpeed = param["Boss Anim Speed"].CurrentValue;
        bossMoveSpeed = param["Boss Move Speed"].CurrentValue;
    }

    /// <summary>
    /// 1 - запоминает изначальную позицию игрока, 2 - движется к ней, 3 - своевременно запускает удар.
    /// </summary>
    public override void UpdateSkill()
    {
        if (!primaryPlayerPosIsSet)
        {
            primaryPlayerPos = player.transform.position;
            boss.ChangeTargetMovePos(primaryPlayerPos);
            if ((primaryPlayerPos - boss.transform.position).magnitude < 2)
                primaryPlayerPosIsSet = true;
        }

        distance = (boss.transform.position - primaryPlayerPos).magnitude;
        if (lastDistance - distance < 0.05f)
        {
            countNotMovingStateCalls += 1;
            if (countNotMovingStateCalls > 10)
                Blow();
        }
        else
            countNotMovingStateCalls = 0;
        lastDistance = distance;

        moveTimer -= Time.deltaTime;

        if (moveTimer < 0 || (primaryPlayerPos - boss.transform.position).magnitude < 0.7f)
            Blow();
    }

    public override void EndSkill()
    {
        boss.StopMove();
        base.EndSkill();
    }

    private void Blow()
    {
        if (!functionIsCalled)
        {
            boss.StopMove();
            boss.anim.SetInteger("Skill Number", 0);
            boss.anim.SetTrigger("Skill");
            boss.anim.speed = bossAnimSpeed;
            functionIsCalled = true;
        }
    }

    public override void AnimationAction()
    {
        if (boss.curBossState.curBossSkill == this)
        {
            GameObject go = poolManager.GetPooledObject(14);
            go.transform.position = boss.transform.position + new Vector3(0, -0.6f, 0);
            go.GetComponent<Animator>().speed = waveAnimSpeed;
            go.SetActive(true);
            Camera.main.GetComponent<MainCameraShaking>().AddImpulse(Vector2.up, 6);
        }
    }
}
