/*
 * Boss stage with pictograph rune number 2. StartState loads the skill table but opens with a
 * fixed bsFireOnPerimeter skill rather than a chosen one. After that, UpdateState ticks each skill
 * and, once a skill completes outside a stun, takes the next series entry or calls
 * ChoiseOfAction(). A failing series step is caught and replaced by a plain choice.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class InfernalStage : BossState 
{
    public InfernalStage()
    {
        sumAllSkillChances = 0;

        pictographRuneNumOfThisStage = 2;
    }

    public override void StartState()
    {
        base.StartState();

        // Column one totals 470 here. "Blow To Floor" is the only entry whose second value is 1
        // rather than -1.
        bossSkillsList = new Dictionary<string, int[]>
        {
            { "Walk + Roar", new int[] { 30, -1 } },
            { "Cast Big Fireball", new int[] { 70, -1 } },
            { "Meteor Rain", new int[] { 70, -1 } },
            { "Blow To Floor", new int[] { 80, 1 } },
            { "3 Fireballs", new int[] { 80, -1 } },
            { "2 Fire Barriers Together", new int[] { 30, -1 } },
            { "Fire Wall With Empty Part", new int[] { 50, -1 } },
            { "Fire Athronah", new int[] { 60, -1 } },
        };

        bossSkillsChances = new int[bossSkillsList.Count];
        bossSkillsBestDistances = new int[bossSkillsList.Count];
        for (int i = 0; i < bossSkillsList.Count; i++)
        {
            bossSkillsChances[i] = bossSkillsList.ElementAt(i).Value[0];
            bossSkillsBestDistances[i] = bossSkillsList.ElementAt(i).Value[1];
        }

        // The first action is always bsFireOnPerimeter, passed in directly; the table only matters
        // for later choices.
        ChoiseOfAction(new bsFireOnPerimeter());
    }

    public override void EndState()
    {
    }

    public override void UpdateState()
    {
        curBossSkill.UpdateSkill();
        if (curBossSkill.skillComplited && !boss.isStunned)
        {
            curBossSkill.skillComplited = false;

            if (skillSeriesActive)
            {
                try
                {
                    // If this throws, idxSkillSeries is not incremented, and the catch below
                    // resets it anyway.
                    ChoiseOfAction(skillSeriesList[idxSkillSeries]);

                    idxSkillSeries++;
                    if (idxSkillSeries == skillSeriesList.Length)
                    {
                        skillSeriesActive = false;
                    }
                }
                catch
                {
                    // Catches every exception from the series step, drops the series, resets its
                    // index to 0 and falls back to ChoiseOfAction().
                    idxSkillSeries = 0;
                    skillSeriesActive = false;
                    ChoiseOfAction();
                }
            }
            else
            {
                ChoiseOfAction();
            }
        }
    }
}
