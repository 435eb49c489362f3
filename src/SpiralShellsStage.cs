/*
 * Boss stage with pictograph rune number 1. It builds the skill table on start, copies each
 * entry's two numbers into index-aligned arrays and picks an opening action. Each UpdateState call
 * ticks the current skill; a completion outside a stun leads to the next series entry while a
 * series is active, or to ChoiseOfAction() otherwise.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class SpiralShellsStage : BossState
{
    public SpiralShellsStage()
    {
        sumAllSkillChances = 0;

        pictographRuneNumOfThisStage = 1;
    }

    public override void StartState()
    {
        base.StartState();

        // First values total 480; "Spiral Shells Turn" and "Astral Funnel + Blow To Floor" share
        // the top value, 80.
        bossSkillsList = new Dictionary<string, int[]>
        {
            { "Walk + Roar", new int[] { 20, -1 } },
            { "Cast Big Fireball", new int[] { 60, -1 } },
            { "Spiral Shells Turn", new int[] { 80, -1 } },
            { "Slowing Puddle", new int[] { 30, -1 } },
            { "Meteor Obstacles Rain", new int[] { 50, -1 } },
            { "Divided Totem", new int[] { 60, -1 } },
            { "Astral Funnel + Blow To Floor", new int[] { 80, -1 } },
            { "Fire Barrier", new int[] { 50, -1 } },
            { "Flora Athronah", new int[] { 50, -1 } },
        };

        bossSkillsChances = new int[bossSkillsList.Count];
        bossSkillsBestDistances = new int[bossSkillsList.Count];
        // Reads entries by position, so the arrays follow dictionary enumeration order.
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
        // The completion is only acted on once the boss is not stunned; until then skillComplited
        // stays true.
        if (curBossSkill.skillComplited && !boss.isStunned)
        {
            curBossSkill.skillComplited = false;
            if (skillSeriesActive)
            {
                // The series entry is used, then the index advances; reaching Length ends series
                // mode.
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
