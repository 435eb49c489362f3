/*
 * Summons one atronah of a chosen kind, or one of each kind, at random arena positions. StartSkill
 * picks the animation and takes the pooled object. AnimationAction places and enables it, and
 * SetAtronahSkillParameters copies the speed settings onto the matching controller.
 */
using UnityEngine;

public class bsFamilyarCalling : BossSkill
{
    /// <summary>
    /// Перечисление атронахов.
    /// </summary>
    public enum TypeOfAtronah { Fire, Flora, Astral, All };
    /// <summary>
    /// Never reset, so each instance summons only one time.
    /// </summary>
    private bool functionIsCalled;
    private TypeOfAtronah typeOfAtronah;
    /// <summary>
    /// This field is shared by StartSkill, AnimationAction and SetAtronahSkillParameters. The last
    /// of these configures whatever this field holds.
    /// </summary>
    private GameObject familyarGo;

    private float fireAtronahMoveSpeed;
    private float astralAtronahMoveSpeed;
    private float floraAtronahMoveSpeed;
    private float astralAtronahShellMoveSpeed;

    public bsFamilyarCalling(TypeOfAtronah atronahType)
    {
        typeOfAtronah = atronahType;

        SkillParameters param = skillSettings["Familyar Calling"];
        fireAtronahMoveSpeed = param["Fire Atronah Move Speed"].CurrentValue;
        astralAtronahMoveSpeed = param["Astral Atronah Move Speed"].CurrentValue;
        floraAtronahMoveSpeed = param["Flora Atronah Move Speed"].CurrentValue;
        astralAtronahShellMoveSpeed = param["Astral Atronah Shell Move Speed"].CurrentValue;
    }

    /// <summary>
    /// Метод проверяет, какого атронаха призывает босс, и запускает нужную анимацию.
    /// </summary>
    public override void StartSkill()
    {
        base.StartSkill();
        // The pool indices are 11 for Fire, 12 for Astral and 13 for Flora. Animation numbers 15,
        // 14 and 16 go with them.
        switch (typeOfAtronah)
        {
            case TypeOfAtronah.Fire:
                boss.anim.SetInteger("Skill Number", 15);
                familyarGo = poolManager.GetPooledObject(11);
                SetAtronahSkillParameters(11);
                break;
            case TypeOfAtronah.Astral:
                boss.anim.SetInteger("Skill Number", 14);
                familyarGo = poolManager.GetPooledObject(12);
                SetAtronahSkillParameters(12);
                break;
            case TypeOfAtronah.Flora:
                boss.anim.SetInteger("Skill Number", 16);
                familyarGo = poolManager.GetPooledObject(13);
                SetAtronahSkillParameters(13);
                break;
            // All reuses the Astral animation and takes no object here, because all three are
            // fetched in AnimationAction.
            case TypeOfAtronah.All:
                boss.anim.SetInteger("Skill Number", 14);
                break;
        }
        boss.anim.SetTrigger("Skill");
    }
    /// <summary>
    /// Создание соответствующего атронаха на рандомной позиции в границах сцены.
    /// </summary>
    public override void AnimationAction()
    {
        if (!functionIsCalled)
        {
            if (boss.curBossState.curBossSkill == this)
            {
                // For a single type, the object taken in StartSkill is used, so StartSkill must
                // run before this.
                if (typeOfAtronah != TypeOfAtronah.All)
                {
                    // The random position ranges over x from -5 to 5 and y from -6 to 3.5.
                    // Positions are not clamped or checked against each other, so atronahs can
                    // overlap.
                    Vector3 newAtronahPos = new Vector2(Random.Range(-5f, 5f), Random.Range(-6f, 3.5f));
                    familyarGo.transform.position = newAtronahPos;
                    familyarGo.SetActive(true);
                }
                else
                {
                    for (int i = 0; i < 3; i++)
                    {
                        Vector3 newAtronahPos = new Vector2(Random.Range(-5f, 5f), Random.Range(-6f, 3.5f));
                        // Indices 11 + i give 11, 12 and 13, one for each kind.
                        familyarGo = poolManager.GetPooledObject(11 + i);
                        familyarGo.transform.position = newAtronahPos;
                        // This must follow the assignment to familyarGo, because the method
                        // configures that field.
                        SetAtronahSkillParameters(11 + i);
                        familyarGo.SetActive(true);
                    }
                }
                functionIsCalled = true;
                // The shake comes after the summon and, thanks to the flag, happens only once.
                Camera.main.GetComponent<MainCameraShaking>().AddImpulse(Vector3.up, 3);
            }
        }
    }

    public override void EndSkill()
    {
        base.EndSkill();
    }

    /// <summary>
    /// Index values other than 11, 12 or 13 leave the object unchanged.
    /// </summary>
    private void SetAtronahSkillParameters(int idx)
    {
        switch (idx)
        {
            case 11://Fire atronah
                FireAtronahController fireAtronah = familyarGo.GetComponent<FireAtronahController>();
                fireAtronah.moveSpeed = fireAtronahMoveSpeed;
                break;
            case 12://Astral atronah
                AstralAtronahController astralAtronah = familyarGo.GetComponent<AstralAtronahController>();
                astralAtronah.moveSpeed = astralAtronahMoveSpeed;
                astralAtronah.castedShellSpeed = astralAtronahShellMoveSpeed;
                break;
            case 13://Flora atronah
                FloraAtronahController floraAtronah = familyarGo.GetComponent<FloraAtronahController>();
                floraAtronah.moveSpeed = floraAtronahMoveSpeed;
                break;
        }
    }


}
