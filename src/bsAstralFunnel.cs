using UnityEngine;

/// <summary>
/// Запускает анимацию и создание астральной воронки на случайной позиции в пределах сцены или под ногами игрока.
/// </summary>
public class bsAstralFunnel : BossSkill
{
    //Позиция воронки
    private Vector3 funnelPos;
    /// <summary>
    /// Переменная проверяет, была ли вызвана анимация создания воронки.
    /// </summary>
    private bool functionIsCalled;
    /// <summary>
    /// Переменная, определяющая, следует ли создавать воронку в случайном месте, или же под ногами игрока.
    /// </summary>
    private bool puddlePosIsRnd;

    private float funnelAnimSpeed;
    private float bossAnimSpeed;

    /// <summary>
    /// Умение создает воронку в рандомном месте сцены или под ногами игрока.
    /// </summary>
    /// <param name="rndPuddlePos">Создавать ли воронку в случайном месте.</param>
    public bsAstralFunnel(bool rndPuddlePos)
    {
        functionIsCalled = false;
        puddlePosIsRnd = rndPuddlePos;

        SkillParameters param = skillSettings["Astral Funnel"];
        funnelAnimSpeed = param["Funnel Anim Speed"].CurrentValue;
        bossAnimSpeed = param["Boss Anim Speed"].CurrentValue;
    }

    public override void StartSkill()
    {
        base.StartSkill();
        boss.anim.SetInteger("Skill Number", 13);
        boss.anim.SetTrigger("Skill");
        boss.anim.speed = bossAnimSpeed;
    }

    public override void AnimationAction()
    {
        if (!functionIsCalled)
        {
            if (boss.curBossState.curBossSkill == this)
            {
                Vector3 targetPos;
                if (puddlePosIsRnd)
                    targetPos = new Vector2(Random.Range(-5f, 5f), Random.Range(-5.5f, 3f));
                else
                    targetPos = player.transform.position;

                funnelPos = new Vector3(Mathf.Clamp(targetPos.x, -5f, 5f),
                    Mathf.Clamp(targetPos.y, -5.5f, 3f), 0);
                GameObject funnel = poolManager.GetPooledObject(5);
                funnel.transform.position = funnelPos;
                funnel.GetComponent<Animator>().speed = funnelAnimSpeed;
                funnel.SetActive(true);
                functionIsCalled = true;
            }
        }
    }

    public override void EndSkill()
    {
        base.EndSkill();
    }
}
