/*
 * Boss stage with pictograph rune number 8. StartState defines its skill table, builds the
 * parallel chance and best-distance arrays from it, and calls ChoiseOfAction() for the opening
 * action. UpdateState keeps the running skill ticking and, after each completion outside a stun,
 * either advances through skillSeriesList or makes a fresh choice.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class SkullsStage : BossState
{
    public SkullsStage()
    {
        sumAllSkillChances = 0;

        pictographRuneNumOfThisStage = 8;
    }

    public override void StartState()
    {
        base.StartState();

        // The first column totals 500, with "Fire Athronah" highest at 100. Only "Skulls + 3 Fire
        // Walls With Empty Part" has 1 as its second value.
        bossSkillsList = new Dictionary<string, int[]>
        {
            { "Walk + Roar", new int[] { 20, -1 } },
            { "Cast Big Fireball", new int[] { 60, -1 } },
            { "Polygon Of Skulls", new int[] { 60, -1 } },
            { "Skulls + 3 Fire Walls With Empty Part", new int[] { 40, 1 } },
            { "3 Fireballs", new int[] { 30, -1 } },
            { "Astral Funnel + 3 Fireballs", new int[] { 90, -1 } },
            { "Fireballs Turn", new int[] { 30, -1 } },
            { "Damage Fire Circle Area", new int[] { 40, -1 } },
            { "Divided Totem", new int[] { 30, -1 } },
            { "Fire Athronah", new int[] { 100, -1 } },
        };

        bossSkillsChances = new int[bossSkillsList.Count];
        bossSkillsBestDistances = new int[bossSkillsList.Count];
        // Value[0] and Value[1] of the i-th enumerated entry land at index i of the two arrays.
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
        if (curBossSkill.skillComplited && !boss.isStunned)
        {
            // Cleared first so that the completion triggers only one new choice.
            curBossSkill.skillComplited = false;
            if (skillSeriesActive)
            {
                ChoiseOfAction(skillSeriesList[idxSkillSeries]);

                idxSkillSeries++;
                // After the last series entry has been used, the index equals Length and random
                // selection resumes on the next completion.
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
