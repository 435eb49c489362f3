/*
 * Boss stage with pictograph rune number 7. StartState fills the skill table, mirrors it into the
 * chance and distance arrays, and makes a first ChoiseOfAction() call. UpdateState drives the
 * current skill and, once a skill completes outside a stun, chooses again, stepping through
 * skillSeriesList while a series is active.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class PeaksStage : BossState
{
    public PeaksStage()
    {
        sumAllSkillChances = 0;

        pictographRuneNumOfThisStage = 7;
    }

    public override void StartState()
    {
        base.StartState();

        // First values total 355 here. "4 Random Peaks Walls + Damage Area" has the smallest first
        // value, 10.
        bossSkillsList = new Dictionary<string, int[]>
        {
            { "Walk + Roar", new int[] { 35, -1 } },
            { "Cast Small Fireball", new int[] { 40, -1 } },
            { "Cast Big Fireball", new int[] { 60, -1 } },
            { "Random Peaks Wall", new int[] { 70, -1 } },
            { "4 Random Peaks Walls + Damage Area", new int[] { 10, -1 } },
            { "Fireballs Turn", new int[] { 50, -1 } },
            { "Damage Fire Circle Area", new int[] { 60, -1 } },
            { "Fire Wall With Empty Part", new int[] { 30, -1 } },
        };

        bossSkillsChances = new int[bossSkillsList.Count];
        bossSkillsBestDistances = new int[bossSkillsList.Count];
        // Copies Value[0] and Value[1] into arrays that stay index-aligned with the dictionary's
        // enumeration order.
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
        // Nothing new is chosen while the boss is stunned; the completed flag waits until the stun
        // is over.
        if (curBossSkill.skillComplited && !boss.isStunned)
        {
            curBossSkill.skillComplited = false;

            if (skillSeriesActive)
            {
                // Unguarded series step: an index past the end of skillSeriesList throws here
                // instead of falling back.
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
