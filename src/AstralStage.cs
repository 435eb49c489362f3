/*
 * Boss stage with pictograph rune number 4. StartState builds its skill table and starts the first
 * action. Each UpdateState call then advances the current skill, and after each completion outside
 * a stun it picks the next action, either from an active skill series or through ChoiseOfAction().
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class AstralStage : BossState
{
    public AstralStage()
    {
        sumAllSkillChances = 0;

        pictographRuneNumOfThisStage = 4;
    }

    public override void StartState()
    {
        base.StartState();

        // Each key names a skill. Value[0] is copied into bossSkillsChances and Value[1] into
        // bossSkillsBestDistances. Column one totals 620 here, so these numbers are not
        // percentages.
        bossSkillsList = new Dictionary<string, int[]>
        {
            { "Walk + Roar", new int[] { 40, -1 } },
            { "Cast Small Fireball", new int[] { 40, -1 } },
            { "Fire Arrows Turn", new int[] { 30, -1 } },
            { "Fire Arrows", new int[] { 65, -1 } },
            { "3 Fire Arrows", new int[] { 100, -1 } },
            { "Volcanic Rune", new int[] { 35, -1 } },
            { "Slowing Puddle", new int[] { 100, -1 } },
            { "Astral Funnel", new int[] { 40, -1 } },
            { "Astral Funnel + 3 Arrows", new int[] { 100, -1 } },
            { "Astral Athronah", new int[] { 70, -1 } },
        };

        bossSkillsChances = new int[bossSkillsList.Count];
        bossSkillsBestDistances = new int[bossSkillsList.Count];
        for (int i = 0; i < bossSkillsList.Count; i++)
        {
            bossSkillsChances[i] = bossSkillsList.ElementAt(i).Value[0];
            bossSkillsBestDistances[i] = bossSkillsList.ElementAt(i).Value[1];
        }

        ChoiseOfAction();
    }

    public override void EndState()
    {
    }

    public override void UpdateState()
    {
        curBossSkill.UpdateSkill();
        // A completion reached during a stun leaves skillComplited set, so it is handled on the
        // first call after the stun ends. Clearing the flag stops one completion from being
        // handled twice.
        if (curBossSkill.skillComplited && !boss.isStunned)
        {
            curBossSkill.skillComplited = false;
            if (skillSeriesActive)
            {
                ChoiseOfAction(skillSeriesList[idxSkillSeries]);

                idxSkillSeries++;
                if (idxSkillSeries == skillSeriesList.Length)
                {
                    skillSeriesActive = false;
                }
            }
            else
            {
                ChoiseOfAction();
            }
        }
    }
}
