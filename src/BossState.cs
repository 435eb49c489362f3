/*
 * An abstract base for one boss phase: it picks skills at random by weight, adjusts those weights
 * by boss-to-player distance, builds the BossSkill objects for a chosen key and queues multi-step
 * series. StartState has to run before ChoiseOfAction, because it resolves the boss and player
 * that the distance check reads. Each bossSkillsList entry maps a key to an array whose element 0
 * is the live weight, rewritten on every roll; bossSkillsChances keeps the base weights,
 * bossSkillsBestDistances keeps the preferred distances, and all three are matched by position
 * through ElementAt. SkillAction either sets curBossSkill alone or fills skillSeriesList and makes
 * its first step current, leaving subclasses to advance idxSkillSeries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Предок для текущего состояния босса. Состояние описывает логику босса на текущем этапе.
/// </summary>
public abstract class BossState
{
    // Ссылки
    #region Ссылки
    protected BossController boss;

    protected Transform player;
    #endregion
    
    // Содержит список скиллов в текущем состоянии
    public Dictionary<string, int[]> bossSkillsList;

    // Содержит рандомные значения для выбора скилла
    public int[] bossSkillsChances;
    // Содержит оптимальные дистанции до игрока для каждого скилла (int[]), 
    // если дистанция не имеет значения влияет только на начальный шанс каждого скилла (bossSkillsChances)
    // (если скилл от дистанции не зависит, то ему присваивается -1)
    public int[] bossSkillsBestDistances;
    // Общее количество возможных скиллов для выпадения в текущем состоянии
    public int sumAllSkillChances;

    /// <summary>
    /// Steps of the current series in run order; element 0 starts as soon as the series is built.
    /// </summary>
    protected BossSkill[] skillSeriesList;
    /// <summary>
    /// Index of the next series step to start; SkillAction sets it to 1 because step 0 is already
    /// current.
    /// </summary>
    protected int idxSkillSeries;
    /// <summary>
    /// True while a series still has steps left to start.
    /// </summary>
    public bool skillSeriesActive;

    public int pictographRuneNumOfThisStage;

    // Ссылка на текущий скилл
    public BossSkill curBossSkill;

    // Действия во время состояния
    public abstract void UpdateState();
    // Действия в конце состояния
    public abstract void EndState();

    // Вызывается перед активацией состояния
    public virtual void StartState()
    {
        // Resolved on every StartState; boss.gameManager.player has to be assigned for the player
        // lookup to succeed.
        boss = UnityEngine.Object.FindObjectOfType<BossController>();
        player = boss.gameManager.player.transform;
    }

    // Выбор действия
    public virtual void ChoiseOfAction(BossSkill skill = null)
    {
        // With no skill given, a new one is rolled; a given skill, as passed for series steps, is
        // used as is.
        if (skill == null)
        {
            // Straight-line distance in world units.
            float bossPlayerDistance = (boss.transform.position - player.position).magnitude;
            for (int i = 0; i < bossSkillsChances.Length; ++i)
            {
                // Skills with best distance -1 are never rewritten, so their element 0 keeps the
                // base weight from the table.
                if (bossSkillsBestDistances[i] >= 0)
                {
                    // The factor is (16 - |best - distance|) / 8, clamped at 0: it is 2 at the
                    // best distance, 1 at 8 units off and 0 at 16 or more. A base of 80 with best
                    // distance 1 at distance 5 gives (16 - 4) / 8 = 1.5 and a weight of 120.
                    float distancePassability = (16 - Mathf.Abs(bossSkillsBestDistances[i] - bossPlayerDistance)) / 8;
                    if (distancePassability < 0)
                        distancePassability = 0;
                    // The integer cast truncates; base weights stay in bossSkillsChances, so each
                    // roll starts from them again.
                    bossSkillsList.ElementAt(i).Value[0] = (int)(bossSkillsChances[i] * distancePassability);
                }
            }
            SetSumAllSkillChances();
            // Integer Range excludes the upper bound, so rnd runs from 0 to sum - 1. When every
            // weight is 0, Range(0, 0) returns 0 and BossSkillIndexFromChance picks the first key.
            int rnd = UnityEngine.Random.Range(0, sumAllSkillChances);
            // The rolled index is turned back into its key, which SkillAction switches on.
            SkillAction(bossSkillsList.ElementAt(BossSkillIndexFromChance(rnd)).Key);
        }
        else
        {
            curBossSkill = skill;
        }

        // Starts whatever is now current; for a series key, that is step 0 of the new list.
        curBossSkill.StartSkill();
    }

    // Вызвать скилл действия по ключу в инициализированном состоянии
    public void SkillAction(string key)
    {
        // Single-skill keys only replace curBossSkill, while series keys also fill
        // skillSeriesList, set skillSeriesActive and start at element 0. An unknown key only logs
        // an error and leaves curBossSkill as it was.
        switch (key)
        {
            case "Blow To Floor":
                curBossSkill = new bsBlowToFloor();
                break;

            case "Cast Small Fireball":
                curBossSkill = new bsCastSmallFireball();
                break;

            case "Idle":
                curBossSkill = new bsIdle();
                break;

            case "Cast Big Fireball":
                curBossSkill = new bsCastBigFireball();
                break;

            case "Fire Barrier":
                skillSeriesActive = true;
                // Each call builds new skill instances, so no step object is shared between two
                // runs of a series.
                skillSeriesList = new BossSkill[]
                {
                    new bsPlayAnimation(9),
                    new bsFireBarrier(true, 0.1f, 0.9f),
                    new bsIdle()
                };
                curBossSkill = skillSeriesList[0];
                idxSkillSeries = 1;
                break;

            case "Fire Arrows":
                skillSeriesActive = true;
                skillSeriesList = new BossSkill[]
                {
                    new bsFireArrows(),
                    new bsIdle()
                };
                curBossSkill = skillSeriesList[0];
                idxSkillSeries = 1;
                break;

            case "Volcanic Rune":
                curBossSkill = new bsVolcanicRune();
                break;

            case "Walk + Roar":
                skillSeriesActive = true;
                skillSeriesList = new BossSkill[]
                {
                    new bsWalk(true, Vector3.zero),
                    new bsPlayAnimation(9)
                };
                curBossSkill = skillSeriesList[0];
                idxSkillSeries = 1;
                break;

            case "Meteor Rain":
                skillSeriesActive = true;
                skillSeriesList = new BossSkill[]
                {
                    new bsWalk(false, Vector3.zero),
                    new bsSay(3),
                    new bsMeteorRain(12),
                    new bsIdle()
                };
                curBossSkill = skillSeriesList[0];
                idxSkillSeries = 1;
                break;

            case "Death Ray":
                skillSeriesActive = true;
                skillSeriesList = new BossSkill[]
                {
                    new bsWalk(false, new Vector3(UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(-3f, 1f), 0)),
                    new bsSay(3),
                    new bsDeathRay()
                };
                curBossSkill = skillSeriesList[0];
                idxSkillSeries = 1;
                break;

            case "Fireballs Turn":
                skillSeriesActive = true;
                skillSeriesList = new BossSkill[]
                {
                    new bsSay(3),
                    new bsFireballsTurn()
                };
                curBossSkill = skillSeriesList[0];
                idxSkillSeries = 1;
                break;

            case "Astral Funnel + 3 Arrows":
                skillSeriesActive = true;
                skillSeriesList = new BossSkill[]
                {
                    new bsAstralFunnel(false),
                    new bsCast3SmallShells(true)
                };
                curBossSkill = skillSeriesList[0];
                idxSkillSeries = 1;
                break;

            case "Astral Funnel + 3 Fireballs":
                skillSeriesActive = true;
                skillSeriesList = new BossSkill[]
                {
                    new bsAstralFunnel(false),
                    new bsCast3SmallShells(false)
                };
                curBossSkill = skillSeriesList[0];
                idxSkillSeries = 1;
                break;

            case "2 Fire Barriers Together + Fireballs Turn":
                skillSeriesActive = true;
                skillSeriesList = new BossSkill[]
                {
                    new bsSay(3),
                    new bsFireBarrier(false, 0.1f, 0.9f),
                    new bsFireballsTurn(30)
                };
                curBossSkill = skillSeriesList[0];
                idxSkillSeries = 1;
                break;

            case "2 Fire Barriers Together":
                curBossSkill = new bsFireBarrier(false, 0.1f, 0.9f);
                break;

            case "Slugger Sphere":
                curBossSkill = new bsSluggerSphere();
                break;

            case "Fire Arrows Turn":
                skillSeriesActive = true;
                skillSeriesList = new BossSkill[]
                {
                    new bsWalk(false, Vector3.zero),
                    new bsFireArrowsTurn()
                };
                curBossSkill = skillSeriesList[0];
                idxSkillSeries = 1;
                break;

            case "Divided Totem":
                curBossSkill = new bsDividedTotem();
                break;

            case "Damage Fire Circle Area":
                // Range(0, 2) yields 0 or 1, so half the time one damage area is made and
                // otherwise a series of three.
                int rnd = UnityEngine.Random.Range(0, 2);
                if (rnd == 0)
                    curBossSkill = new bsCreateDamageArea();
                else
                {
                    skillSeriesActive = true;
                    skillSeriesList = new BossSkill[]
                    {
                        new bsCreateDamageArea(),
                        new bsCreateDamageArea(),
                        new bsCreateDamageArea()
                    };
                    curBossSkill = skillSeriesList[0];
                    idxSkillSeries = 1;
                }
                break;

            case "Slowing Puddle":
                curBossSkill = new bsSlowingPuddle();
                break;

            case "Fire Wall With Empty Part":
                skillSeriesActive = true;
                skillSeriesList = new BossSkill[]
                {
                    new bsWalk(false, new Vector3(0, 4.3f, 0)),
                    new bsFireWallWithEmptyPart(1),
                    new bsIdle(2)
                };
                curBossSkill = skillSeriesList[0];
                idxSkillSeries = 1;
                break;

            case "Skulls + 3 Fire Walls With Empty Part":
                skillSeriesActive = true;
                skillSeriesList = new BossSkill[]
                {
                    new bsPolygonOfSkulls(),
                    new bsWalk(false, new Vector3(0, 4.3f, 0)),
                    new bsFireWallWithEmptyPart(3),
                    new bsIdle(2)
                };
                curBossSkill = skillSeriesList[0];
                idxSkillSeries = 1;
                break;

            case "Polygon Of Skulls":
                curBossSkill = new bsPolygonOfSkulls();
                break;

            case "3 Runs":
                skillSeriesActive = true;
                skillSeriesList = new BossSkill[]
                {
                    new bsRun(false),
                    new bsRun(false),
                    new bsRun(false)
                };
                curBossSkill = skillSeriesList[0];
                idxSkillSeries = 1;
                break;

            case "3 Random Runs":
                skillSeriesActive = true;
                skillSeriesList = new BossSkill[]
                {
                    new bsRun(true),
                    new bsRun(true),
                    new bsRun(true)
                };
                curBossSkill = skillSeriesList[0];
                idxSkillSeries = 1;
                break;

            case "Meteor Obstacles Rain":
                curBossSkill = new bsMeteorObstaclesRain(3);
                break;

            case "Spiral Shells Turn":
                skillSeriesActive = true;
                skillSeriesList = new BossSkill[]
                {
                    new bsWalk(false, new Vector3(0, 0, 0)),
                    new bsSpiralShellsTurn()
                };
                curBossSkill = skillSeriesList[0];
                idxSkillSeries = 1;
                break;

            case "Random Peaks Wall":
                curBossSkill = new bsPeaksWall(1, null);
                break;

            case "4 Random Peaks Walls + Damage Area":
                skillSeriesActive = true;
                skillSeriesList = new BossSkill[]
                {
                    new bsPeaksWall(4, 
                        new Vector3[] { new Vector3(-6f, -5.7f, 0), new Vector3(6f, 5f, 0), new Vector3(-6f, 5f, 0), new Vector3(6f, -5.7f, 0)}),
                    new bsCreateDamageArea()
                };
                curBossSkill = skillSeriesList[0];
                idxSkillSeries = 1;
                break;

            case "3 Fireballs":
                curBossSkill = new bsCast3SmallShells(false);
                break;

            case "3 Fire Arrows":
                curBossSkill = new bsCast3SmallShells(true);
                break;

            case "Astral Funnel":
                curBossSkill = new bsAstralFunnel(false);
                break;

            case "3 Athronahs":
                skillSeriesActive = true;
                skillSeriesList = new BossSkill[]
                {
                    new bsFamilyarCalling(bsFamilyarCalling.TypeOfAtronah.Fire),
                    new bsFamilyarCalling(bsFamilyarCalling.TypeOfAtronah.Astral),
                    new bsFamilyarCalling(bsFamilyarCalling.TypeOfAtronah.Flora)
                };
                curBossSkill = skillSeriesList[0];
                idxSkillSeries = 1;
                break;

            case "Fire Athronah":
                curBossSkill = new bsFamilyarCalling(bsFamilyarCalling.TypeOfAtronah.Fire);
                break;

            case "Astral Athronah":
                curBossSkill = new bsFamilyarCalling(bsFamilyarCalling.TypeOfAtronah.Astral);
                break;

            case "Flora Athronah":
                curBossSkill = new bsFamilyarCalling(bsFamilyarCalling.TypeOfAtronah.Flora);
                break;

            case "3 Slugger Spheres":
                skillSeriesActive = true;
                skillSeriesList = new BossSkill[]
                {
                    new bsSay("Тебе конец!", 2),
                    new bsSluggerSphere(),
                    new bsSluggerSphere(),
                    new bsSluggerSphere()
                };
                curBossSkill = skillSeriesList[0];
                idxSkillSeries = 1;
                break;

            case "Astral Funnel + Blow To Floor":
                skillSeriesActive = true;
                skillSeriesList = new BossSkill[]
                {
                    new bsAstralFunnel(false),
                    new bsBlowToFloor()
                };
                curBossSkill = skillSeriesList[0];
                idxSkillSeries = 1;
                break;

            default:
                Debug.LogError("Вызываемый по случайному значению скилл не существует! (" + key + ")");
                break;
        }
    }  
    
    // Вернуть индекс скилла для выполнения
    public int BossSkillIndexFromChance(int rnd)
    {
        // Starts at the total and subtracts each weight in dictionary order, and the first index
        // where rnd is at least the remainder wins, so the first key owns the top values. With
        // weights 10, 30 and 60 (sum 100), rnd 95 gives index 0, rnd 70 gives index 1 and rnd 50
        // gives index 2.
        int value = sumAllSkillChances;
        for(int i = 0; i < bossSkillsList.Count; ++i)
        {
            // Из общего числа вычитаем все вариации скиллов с индексами до текущего
            value -= bossSkillsList.ElementAt(i).Value[0];
            // A zero weight leaves the remainder unchanged, so that skill cannot be picked while
            // the total is above 0. Either an earlier index has already matched, or, at index 0,
            // rnd is below the total.
            if (rnd >= value)
                return i;
        }
        // Reached only when rnd is below what is left after subtracting every weight; with rnd
        // starting at 0 and a matching total, that remainder is 0, so the loop returns first.
        return -1;
    }

    // Наполнить переменную общим числом существующих вариаций скиллов
    public void SetSumAllSkillChances()
    {
        sumAllSkillChances = 0;
        // Sums the live weights in element 0, including distance changes, over as many entries as
        // bossSkillsChances holds.
        for (int i = 0; i < bossSkillsChances.Length; ++i)
        {
            sumAllSkillChances += bossSkillsList.ElementAt(i).Value[0];
        }
    }
}
