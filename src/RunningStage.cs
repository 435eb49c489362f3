/*
 * Boss stage with pictograph rune number 5. StartState loads the skill table and copies its
 * numbers into the chance and best-distance arrays before the first ChoiseOfAction(). UpdateState
 * ticks the current skill, and once it finishes while the boss is not stunned, either continues
 * the active skill series or makes a new choice.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class RunningStage : BossState
{
    public RunningStage()
    {
        sumAllSkillChances = 0;

        pictographRuneNumOfThisStage = 5;
    }

    public override void StartState()
    {
        base.StartState();

        // First values total 630, and "3 Runs" is largest at 160. "Blow To Floor" and "Astral
        // Funnel" both have 1 as their second value.
        bossSkillsList = new Dictionary<string, int[]>
        {
            { "Walk + Roar", new int[] { 40, -1 } },
            { "3 Runs", new int[] { 160, -1 } },
            { "3 Random Runs", new int[] { 70, -1 } },
            { "Slowing Puddle", new int[] { 60, -1 } },
            { "Blow To Floor", new int[] { 80, 1 } },
            { "Astral Funnel", new int[] { 40, 1 } },
            { "Fire Barrier", new int[] { 60, -1 } },
            { "Volcanic Rune", new int[] { 70, -1 } },
            { "Meteor Obstacles Rain", new int[] { 30, -1 } },
            { "3 Athronahs", new int[] { 20, -1 } },
        };

        bossSkillsChances = new int[bossSkillsList.Count];
        bossSkillsBestDistances = new int[bossSkillsList.Count];
        // Index i of both arrays describes the same entry, taken in dictionary enumeration order.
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
        // Both conditions must hold together; a stun defers the follow-up choice but keeps the
        // completion pending.
        if (curBossSkill.skillComplited && !boss.isStunned)
        {
            curBossSkill.skillComplited = false;
            if (skillSeriesActive)
            {
                // The current series entry is passed to ChoiseOfAction before the index is
                // incremented and checked against Length.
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
