/*
 * Boss stage with pictograph rune number 6. StartState loads the stage's skill table and picks a
 * first action; UpdateState advances the running skill and picks a follow-up after each completion
 * outside a stun. Unlike the unguarded stages, a failure while stepping through a skill series is
 * caught and turned into an ordinary ChoiseOfAction() call.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class DeathRaysStage : BossState
{
    public DeathRaysStage()
    {
        sumAllSkillChances = 0;

        pictographRuneNumOfThisStage = 6;
    }

    public override void StartState()
    {
        base.StartState();

        // Value[0] feeds bossSkillsChances and Value[1] feeds bossSkillsBestDistances; column one
        // totals 605 in this stage.
        bossSkillsList = new Dictionary<string, int[]>
        {
            { "Walk + Roar", new int[] { 30, -1 } },
            { "Cast Big Fireball", new int[] { 70, -1 } },
            { "Death Ray", new int[] { 100, -1 } },
            { "Fire Barrier", new int[] { 80, -1 } },
            { "2 Fire Barriers Together", new int[] { 50, -1 } },
            { "Divided Totem", new int[] { 80, -1 } },
            { "Meteor Obstacles Rain", new int[] { 50, -1 } },
            { "Slowing Puddle", new int[] { 60, -1 } },
            { "Fire Athronah", new int[] { 85, -1 } },
        };

        bossSkillsChances = new int[bossSkillsList.Count];
        bossSkillsBestDistances = new int[bossSkillsList.Count];
        // Both arrays are filled by enumeration position, so index i in each refers to the same
        // dictionary entry.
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
            curBossSkill.skillComplited = false;
            if (skillSeriesActive)
            {
                try
                {
                    // The series entry is used before the index moves on. For example, a
                    // three-skill series runs entries 0, 1 and 2; after the third, idxSkillSeries
                    // equals Length (3) and the series ends.
                    ChoiseOfAction(skillSeriesList[idxSkillSeries]);

                    idxSkillSeries++;
                    if (idxSkillSeries == skillSeriesList.Length)
                    {
                        skillSeriesActive = false;
                    }
                }
                catch
                {
                    // Any exception in the series step, such as an index past the end of
                    // skillSeriesList, abandons the series: the index goes back to 0 and the next
                    // skill is chosen by ChoiseOfAction() instead.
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
