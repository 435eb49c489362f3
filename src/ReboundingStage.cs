/*
 * Boss stage with pictograph rune number 3. Starting it builds the skill table, fills the two
 * parallel arrays and picks an action. Each UpdateState call ticks the running skill; after a
 * completion outside a stun, the next skill comes from the active series by index, or else from
 * ChoiseOfAction().
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ReboundingStage : BossState
{
    public ReboundingStage()
    {
        sumAllSkillChances = 0;

        pictographRuneNumOfThisStage = 3;
    }

    public override void StartState()
    {
        base.StartState();

        // Column one totals 600 here, with "Slugger Sphere" highest at 120. "Blow To Floor" alone
        // carries 1 as its second value.
        bossSkillsList = new Dictionary<string, int[]>
        {
            { "Walk + Roar", new int[] { 30, -1 } },
            { "Slugger Sphere", new int[] { 120, -1 } },
            { "3 Slugger Spheres", new int[] { 70, -1 } },
            { "Blow To Floor", new int[] { 90, 1 } },
            { "Astral Funnel + Blow To Floor", new int[] { 50, -1 } },
            { "Slowing Puddle", new int[] { 20, -1 } },
            { "Damage Fire Circle Area", new int[] { 70, -1 } },
            { "Fire Barrier", new int[] { 90, -1 } },
            { "Flora Athronah", new int[] { 60, -1 } },
        };

        bossSkillsChances = new int[bossSkillsList.Count];
        bossSkillsBestDistances = new int[bossSkillsList.Count];
        // The arrays hold Value[0] and Value[1] at the same index as the entry's enumeration
        // position.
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
            // The flag is cleared before the next action is chosen, so the completed skill is not
            // counted again.
            curBossSkill.skillComplited = false;

            if (skillSeriesActive)
            {
                ChoiseOfAction(skillSeriesList[idxSkillSeries]);

                idxSkillSeries++;
                // For a series of length 2, entries 0 and 1 run, then the index reaches 2 and
                // series mode switches off.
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
