/*
 * A concrete boss phase whose StartState fills the skill table with each key's base weight and
 * best distance, or -1 when distance does not matter. It copies both columns into the parallel
 * arrays in dictionary order and rolls the first skill at once. UpdateState ticks the current
 * skill and, once it reports completion while the boss is not stunned, starts the next series step
 * or rolls a new skill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class ExampleState : BossState
{
    public ExampleState()
    {
        sumAllSkillChances = 0;
        pictographRuneNumOfThisStage = 1;
    }

    public override void StartState()
    {
        // Runs first so that boss and player are set before ChoiseOfAction below reads them.
        base.StartState();

        bossSkillsList = new Dictionary<string, int[]>
        {
            { "Idle", new int[] { 0, -1 } },
            { "Walk + Roar", new int[] { 30, 9 } },
            { "Blow To Floor", new int[] { 80, 1 } },
            { "Cast Small Fireball", new int[] { 120, 9 } },
            { "Cast Big Fireball", new int[] { 100, 9 } },
            { "Fire Barrier", new int[] { 40, 5 } },
            { "Fire Arrows", new int[] { 35, -1 } },
            { "Volcanic Rune", new int[] { 60, -1 } },
            { "Meteor Rain", new int[] { 30, -1 } },
            { "Death Ray", new int[] { 30, 5 } },
            { "Minefield + Death Ray", new int[] { 3, 9 } },
            { "Fireballs Turn", new int[] { 15, 9 } },
            { "Astral Funnel + 3 Fireballs", new int[] { 40, 5 } },
            { "2 Fire Barriers Together + Fireballs Turn", new int[] { 10, 5 } },
            { "Call Random Familyar", new int[] { 30, -1 } },
            { "Slugger Sphere", new int[] { 10, -1 } },
            { "Fire Arrows Turn", new int[] { 10, -1 } },
            { "Divided Totem", new int[] { 10, -1 } },
            { "Damage Fire Circle Area", new int[] { 10, -1 } },
            { "Slowing Puddle", new int[] { 10, -1 } },
            { "Fire Wall With Empty Part", new int[] { 10, -1 } },
            { "Fire On Perimeter", new int[] { 50, -1 } },
            { "Polygon Of Skulls", new int[] { 10, -1 } },
            { "Run", new int[] { 20, -1 } },
            { "Meteor Obstacles Rain", new int[] { 70, -1 } },
            { "Spiral Shells Turn", new int[] { 50, -1} },
            { "Random Peaks Wall", new int[] { 10, -1 } },
            { "4 Random Peaks Walls", new int[] { 50, -1 } }
        };

        bossSkillsChances = new int[bossSkillsList.Count];
        bossSkillsBestDistances = new int[bossSkillsList.Count];
        for (int i = 0; i < bossSkillsList.Count; ++i)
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

        // While the boss is stunned, skillComplited stays true and is checked again on each
        // update, so the next choice waits for the stun to end.
        if (curBossSkill.skillComplited && !boss.isStunned)
        {
            curBossSkill.skillComplited = false;
            if (skillSeriesActive)
            {
                // For a three-step series, idxSkillSeries is 1 after SkillAction. The next two
                // completions start steps 1 and 2, with the second reaching the list length and
                // clearing skillSeriesActive, so the third completion rolls a new skill.
                ChoiseOfAction(skillSeriesList[idxSkillSeries]);
                idxSkillSeries++;
                if (idxSkillSeries == skillSeriesList.Length)
                    skillSeriesActive = false;
            }
            else
                ChoiseOfAction();
        }
    }
}
