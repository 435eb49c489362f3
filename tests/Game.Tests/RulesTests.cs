/*
 * Pins down the numeric rules of the fight and the menu: weighted and distance-adjusted skill
 * choice, stage-scaled parameters and costs, damage thresholds, upgrade stats, pool limits and
 * touch input. Some tests build components directly and call their methods; others start from
 * MainRoomTests.Fight or StartRoomTests.Armed and drive a Session. SkillsSettings.StageNumber and
 * Input.touchList are static, so a value set in one test is still there for whatever reads it
 * next. The touchpad test clears the touch list when it is done, and two tests call Engine.Reset
 * before building their own scene.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RulesTests
{
    /// <summary>
    /// Reads a private instance field by name. GetField returns null for a missing name, so a
    /// misspelled field ends in a NullReferenceException.
    /// </summary>
    static object Field(object o, string name) { return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o); }

    [Fact]
    public void SkillChoiceFollowsChancesAndDistances()
    {
        AstralStage stage = new AstralStage();
        stage.bossSkillsList = new Dictionary<string, int[]> { { "a", new[] { 10, -1 } }, { "b", new[] { 30, -1 } }, { "c", new[] { 60, -1 } } };
        stage.bossSkillsChances = new[] { 10, 30, 60 };
        // Chances 10, 30 and 60 sum to 100 and split the roll range from the top down: 90–99 picks
        // the first skill, 60–89 the second and 0–59 the third.
        stage.SetSumAllSkillChances();
        Assert.Equal(100, stage.sumAllSkillChances);
        Assert.Equal(new[] { 0, 0, 1, 1, 2, 2 }, new[] { 99, 90, 89, 60, 59, 0 }.Select(stage.BossSkillIndexFromChance));

        Session s = MainRoomTests.Fight();
        s.Get<GameManager>("Game Manager").playerIsInvulnerable = true;
        BossState state = s.Get<BossController>("Boss").curBossState;
        float distance = (s.Find("Boss").transform.position - s.Find("Player").transform.position).magnitude;
        // Idle's best distance is the current distance rounded down, and the fireball's is 16
        // further. After the adjustment the fireball weight is 0 and Idle's is (int)(16 −
        // fraction); for example, a distance of 5.3 gives 8 × 15.7 / 8 = 15.7, which becomes 15.
        state.bossSkillsList = new Dictionary<string, int[]> { { "Idle", new[] { 8, 0 } }, { "Cast Small Fireball", new[] { 8, 0 } } };
        state.bossSkillsChances = new[] { 8, 8 };
        state.bossSkillsBestDistances = new[] { (int)distance, (int)distance + 16 };
        state.ChoiseOfAction();
        Assert.Equal(0, state.bossSkillsList["Cast Small Fireball"][0]);
        Assert.Equal((int)(8 * (16 - Mathf.Abs((int)distance - distance)) / 8), state.bossSkillsList["Idle"][0]);
        Assert.IsType<bsIdle>(state.curBossSkill);
        s.NoErrors();
    }

    [Fact]
    public void StageOrderIsAPermutationAfterThePredefinedGames()
    {
        Session s = new Session();
        // From game number 4 on, the order only has to be some permutation of 1..8, and loading
        // the room must leave the saved game number unchanged.
        PlayerPrefs.SetInt("New Player Game Number", 4);
        s.Type("load \"Main Room\"");
        int[] order = s.Get<BossController>("Boss").stagesOrder;
        Assert.Equal(Enumerable.Range(1, 8), order.OrderBy(n => n));
        Assert.Equal(4, PlayerPrefs.GetInt("New Player Game Number"));
    }

    [Fact]
    public void SkillParametersFollowTheStageNumber()
    {
        // The value moves linearly from StartValue at stage 1 to EndValue at stage 8; stage 4
        // gives 6 + 3 × 3/7 = 6 + 9/7.
        Parameter p = new Parameter { StartValue = 6, EndValue = 9 };
        SkillsSettings.StageNumber = 1;
        Assert.Equal(6f, p.CurrentValue, 4);
        SkillsSettings.StageNumber = 4;
        Assert.Equal(6f + 9f / 7f, p.CurrentValue, 4);
        SkillsSettings.StageNumber = 8;
        Assert.Equal(9f, p.CurrentValue, 4);

        Session s = new Session("Main Room");
        SkillsSettings settings = s.Get<SkillsSettings>("Skills Settings");
        // At stage 8, newly built skills take their settings' end values, and an unknown skill
        // name throws InvalidOperationException.
        SkillsSettings.StageNumber = 8;
        Assert.Equal(settings["Idle"]["Duration"].EndValue, (float)Field(new bsIdle(), "timeIdle"), 4);
        Assert.Equal(settings["Cast Small Fireball"]["Shell Move Speed"].EndValue, (float)Field(new bsCastSmallFireball(), "shellMoveSpeed"), 4);
        Assert.Throws<System.InvalidOperationException>(() => settings["No Such Skill"]);
    }

    [Fact]
    public void DamagePopupColoursByStrength()
    {
        Session s = new Session("Main Room");
        InputManager input = s.Get<InputManager>("Input Manager");
        GameObject popup = s.Get<ObjectPoolerSimple>("Object Pooler").GetPooledObject(10);
        Text text = popup.GetComponent<Text>();
        // With type 0, the colour steps up at 1500, 2000 and 2500: 1499 uses colour 0, while 1500
        // and 1999 both use colour 1.
        int[] damages = { 1499, 1500, 1999, 2000, 2499, 2500 };
        int[] colours = { 0, 1, 1, 2, 2, 3 };
        for (int i = 0; i < damages.Length; i++)
        {
            input.ShowDamageDisplayText(damages[i], popup, 0);
            Assert.Equal((Color)input.damageDisplayColors[colours[i]], text.color);
        }
        // The last value, 2500, is shown with an exclamation mark.
        Assert.Equal("- 2500!", text.text);
        // The third argument raises the colour: 1500 with 1 gets colour 2, and 5000 with 2 reaches
        // colour 4 with no exclamation mark in its text.
        input.ShowDamageDisplayText(1500, popup, 1);
        Assert.Equal((Color)input.damageDisplayColors[2], text.color);
        input.ShowDamageDisplayText(5000, popup, 2);
        Assert.Equal((Color)input.damageDisplayColors[4], text.color);
        Assert.Equal("- 5000", text.text);
    }

    // Stands at the point, aims the attack joystick and swings: the damage dealt.
    static int Swing(Session s, Vector2 at, Vector2 aim)
    {
        GameManager manager = s.Get<GameManager>("Game Manager");
        int hp = manager.bossHP;
        s.Find("Player").transform.position = at;
        // The aim is scaled by 100 into joystick units, so Vector2.up becomes "0 100".
        s.Type("drag \"Joystick Attack/Handle\" " + (int)(aim.x * 100) + " " + (int)(aim.y * 100), "play Player \"Sword Attack 1\"", "wait 0.15");
        s.Type("event Player SwordHit", "event Player SwordHit", "event Player SwordHit", "event Player SwordHit", "release \"Joystick Attack/Handle\"");
        return hp - manager.bossHP;
    }

    [Fact]
    public void TheSwordHitsWhereItIsAimedOnly()
    {
        Session s = StartRoomTests.Armed();
        Vector2 dummy = s.Find("Dummy Body").transform.position;
        SpriteRenderer pointer = s.Get<SpriteRenderer>("Attack Direction Pointer/Sprite");
        foreach (Vector2 aim in new[] { Vector2.up, Vector2.down, Vector2.left, Vector2.right })
        {
            // Standing one unit from the dummy on the side opposite the aim, every direction lands
            // a hit of 1000..3000 and turns the pointer green. Aiming up at a dummy to the right
            // misses and turns the pointer white, and at 1.8 units the dummy is out of reach.
            Assert.InRange(Swing(s, dummy - aim, aim), 1000, 3000);
            Assert.Equal(Color.green, pointer.color);
        }
        Assert.Equal(0, Swing(s, dummy - Vector2.right, Vector2.up));
        Assert.Equal(Color.white, pointer.color);
        Assert.Equal(0, Swing(s, dummy - Vector2.right * 1.8f, Vector2.right));
        s.NoErrors();
    }

    [Fact]
    public void TheSwordMeetsShellsOnTheSideItFacesOnly()
    {
        Session s = MainRoomTests.Fight();
        GameManager manager = s.Get<GameManager>("Game Manager");
        foreach (Vector2 aim in new[] { Vector2.up, Vector2.down, Vector2.left, Vector2.right })
        {
            s.Type("drag \"Joystick Attack/Handle\" " + (int)(aim.x * 100) + " " + (int)(aim.y * 100), "play Player \"Sword Attack 1\"", "wait 0.1");
            int hp = manager.playerHP;
            // The angle points the shell back at the player; for an aim to the right, atan2(0, −1)
            // = 180° and 180° − 90° = 90°.
            float angle = Mathf.Atan2(-aim.y, -aim.x) * Mathf.Rad2Deg - 90f;
            Vector3 hero = new Vector3(0, -1.5f, 0);
            s.Find("Player").transform.position = hero;
            // A shell from the side the sword faces must bounce away (positive velocity along the
            // aim) and cost nothing; one from behind costs one HP.
            Rigidbody2D met = FightTests.Spawn(s, 1, hero + (Vector3)aim * 1.8f, angle).GetComponent<Rigidbody2D>();
            s.Type("wait 0.05");
            Assert.True(Vector2.Dot(met.velocity, aim) > 0);
            Assert.Equal(hp, manager.playerHP);
            FightTests.Spawn(s, 1, hero - (Vector3)aim * 1.8f, angle + 180f);
            s.Type("wait 0.3", "release \"Joystick Attack/Handle\"");
            Assert.Equal(hp - 1, manager.playerHP);
            // Invulnerability is cleared before the next direction, so that direction's shell from
            // behind can again cost a point.
            manager.playerIsInvulnerable = false;
        }
        s.NoErrors();
    }

    [Fact]
    public void BossHealthBarTextAndWidth()
    {
        Session s = new Session("Main Room");
        GameManager manager = s.Get<GameManager>("Game Manager");
        InputManager input = s.Get<InputManager>("Input Manager");
        RectTransform line = (RectTransform)s.Find("Boss HP Bar/Health Line").transform;
        manager.bossHP = 12345;
        input.ChangeBossHP();
        Assert.Equal("12.345", s.Get<Text>("Boss HP Bar/Text").text);
        Assert.Equal(49.38f, line.sizeDelta.x, 3);
        manager.bossHP = 0;
        input.ChangeBossHP();
        Assert.Equal("dead", s.Get<Text>("Boss HP Bar/Text").text);
        Assert.Equal(0f, line.sizeDelta.x);
    }

    [Fact]
    public void SkillButtonStatesNormalAndPassive()
    {
        Session s = new Session("Main Room");
        InputManager input = s.Get<InputManager>("Input Manager");
        Button skill = s.Get<Button>("Skill");
        // Of the states tried, only 5 without the passive flag is interactable. Lower states show
        // their own sprite, and the passive flag disables the button, showing the passive sprite
        // at 5 but the state sprite at 0.
        input.SetSkillButtonState(5);
        Assert.True(skill.interactable);
        input.SetSkillButtonState(3);
        Assert.False(skill.interactable);
        Assert.Equal("Skill State 3", skill.image.sprite.name);
        Assert.Equal(3, input.curUltimateButtonState);
        input.SetSkillButtonState(5, true);
        Assert.False(skill.interactable);
        Assert.Equal("Passive Skill", skill.image.sprite.name);
        input.SetSkillButtonState(0, true);
        Assert.Equal("Skill State 0", skill.image.sprite.name);
    }

    [Fact]
    public void UpgradeLevelsGiveTheirStats()
    {
        Session s = new Session();
        // With every stat at level 3, the loaded room must give the values checked below.
        foreach (string stat in new[] { "Player Sword Damage Level", "Player Magic Damage Level", "Player Healths Level", "Player Attack Speed Level", "Player Move Speed Level", "Player Dash Cooldown Level" })
            PlayerPrefs.SetInt(stat, 3);
        s.Type("load \"Start Room\"");
        PlayerController hero = s.Get<PlayerController>("Player");
        Assert.Equal(3000, hero.swordDamage);
        Assert.Equal(2300, hero.magicDamage);
        Assert.Equal(7, s.Get<GameManager>("Game Manager").maxPlayerHP);
        Assert.Equal(7, s.Get<GameManager>("Game Manager").playerHP);
        Assert.Equal(1.36f, hero.animator.GetFloat("Attack Speed"));
        Assert.Equal(7.4f, hero.defaultSpeed, 3);
        Assert.Equal(13f, hero.dashForce);
        Assert.Equal(0.24f, s.Get<InputManager>("Input Manager").playerDashCooldownTime);

        // A sword level of 5 gives 30 damage and leaves an Error line in the log.
        PlayerPrefs.SetInt("Player Sword Damage Level", 5);
        s.Type("load \"Start Room\"");
        Assert.Equal(30, s.Get<PlayerController>("Player").swordDamage);
        Assert.Contains(s.Lines, l => l.StartsWith("Error: "));
    }

    [Fact]
    public void PoolGrowsToItsLimitAndClearsSkillElements()
    {
        // Engine.Reset clears the scene, and the single frame lets the pool create its initial
        // instances.
        Engine.Reset();
        new GameObject("Canvas", typeof(Canvas));
        GameObject shell = Engine.Prefab(new GameObject("Shell", typeof(SpriteRenderer)));
        shell.GetComponent<SpriteRenderer>().sprite = new Sprite("Frame 0");
        GameObject other = Engine.Prefab(new GameObject("Other"));
        ObjectPoolerSimple pool = new GameObject("Pool").AddComponent<ObjectPoolerSimple>();
        pool.pooledElements = new List<PooledElement>
        {
            new PooledElement { pooledObject = shell, pooledAmount = 1, isPoolGrow = true, maxGrowAmount = 2, isSkillElement = true, isAnimatedSprite = true },
            new PooledElement { pooledObject = other, pooledAmount = 1 }
        };
        Engine.Frame(0.02f);

        // An inactive object is handed out again until it is activated. Element 0 grows by at most
        // 2 beyond its 1, so once 3 objects are active the next request gives null.
        GameObject first = pool.GetPooledObject(0);
        Assert.False(first.activeSelf);
        Assert.Same(first, pool.GetPooledObject(0));
        first.SetActive(true);
        GameObject second = pool.GetPooledObject(0);
        Assert.NotSame(first, second);
        second.SetActive(true);
        pool.GetPooledObject(0).SetActive(true);
        Assert.Null(pool.GetPooledObject(0));
        Assert.Equal(3, pool.pooledElements[0].pooledObjectsList.Count);

        // Returning an animated skill object resets its sprite to the first frame and frees it for
        // reuse.
        first.GetComponent<SpriteRenderer>().sprite = new Sprite("Frame 5");
        pool.DestroyPooledObject(first);
        Assert.Equal("Frame 0", first.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Same(first, pool.GetPooledObject(0));

        // Element 1 does not grow. Clearing skill elements deactivates element 0's objects and
        // leaves element 1's object active.
        GameObject kept = pool.GetPooledObject(1);
        kept.SetActive(true);
        Assert.Null(pool.GetPooledObject(1));
        pool.DestroyAllBossSkillElements();
        Assert.All(pool.pooledElements[0].pooledObjectsList, o => Assert.False(o.activeSelf));
        Assert.True(kept.activeSelf);
    }

    [Fact]
    public void ReliveCostAndRewardsGrowWithTheStage()
    {
        Session s = MainRoomTests.Fight();
        BossController boss = s.Get<BossController>("Boss");
        // The opening cost is 25; the same expression at exponent 0.6416 gives (int)(1.7 × 15.02)
        // = 25. At stage 8, 3^5.133 ≈ 281, and (13 + 281) × 1.7 ≈ 500.
        Assert.Equal(25, boss.curReliveCost);
        boss.numOfCurState = 8;
        boss.ChangeState();
        Assert.Equal((int)(1.7f * (13 + Mathf.Pow(3, 0.6416f * 8))), boss.curReliveCost);
        Assert.InRange(boss.curReliveCost, 495, 505);

        boss.numOfCurState = 3;
        boss.countOfStagesWhichRewardReceived = 1;
        // At stage 3 with one reward already taken, dying opens a window whose four boxes cost
        // 15..55 each; once the received count is 3, no window is created.
        s.Type("click \"Kill Player\"", "event Player CreateRewardWindow");
        int[] costs = Enumerable.Range(1, 4).Select(i => int.Parse(s.Get<Text>("Choose Reward Window(Clone)/Window/Box " + i + "/Cost Text").text)).ToArray();
        Assert.All(costs, c => Assert.InRange(c, 15, 55));
        boss.countOfStagesWhichRewardReceived = 3;
        s.Type("event \"Choose Reward Window(Clone)/Window\" DestroyForParent", "event Player CreateRewardWindow");
        Assert.Throws<HostError>(() => s.Find("Choose Reward Window(Clone)"));
    }

    [Fact]
    public void L2_TouchpadPublishesTheDragDirection()
    {
        Engine.Reset();
        GameObject camera = new GameObject("Camera", typeof(Camera));
        camera.tag = "MainCamera";
        CNTouchpad pad = new GameObject("Touchpad").AddComponent<CNTouchpad>();
        Vector3 moved = Vector3.zero;
        pad.ControllerMovedEvent += (v, c) => moved = v;
        // The drag of (30, 40) pixels is 50 long, so the published direction is the unit vector
        // (0.6, 0.8); ending the touch resets it to zero.
        Vector2 start = new Vector2(960, 540);
        Input.touchList.Add(new Touch { fingerId = 1, position = start, phase = TouchPhase.Began });
        Engine.Frame(0.02f);
        Input.touchList[0] = new Touch { fingerId = 1, position = start + new Vector2(30, 40), phase = TouchPhase.Moved };
        Engine.Frame(0.02f);
        Assert.Equal(0.6f, pad.CurrentAxisValues.x, 3);
        Assert.Equal(0.8f, pad.CurrentAxisValues.y, 3);
        Assert.Equal(new Vector3(0.6f, 0.8f, 0), moved);
        Input.touchList[0] = new Touch { fingerId = 1, position = start + new Vector2(30, 40), phase = TouchPhase.Ended };
        Engine.Frame(0.02f);
        Assert.Equal(Vector2.zero, pad.CurrentAxisValues);
        // The touch list is static, so it is cleared here to keep later tests from seeing this
        // touch.
        Input.touchList.Clear();
    }
}
