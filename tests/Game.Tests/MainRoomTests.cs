/*
 * Exercises the boss fight scene by replaying the animation events that the intro and the boss's
 * skills would send, and by steering the on-screen joysticks with drag and release commands. Fight
 * plays the whole intro so that a test starts with the player in control, and RulesTests reuses
 * it. HitBoss and BossTurn package one player attack and one boss skill turn as repeatable steps.
 * The boss starts at 100000 HP, and the damage checks read the drop on the manager, on the HP bar
 * and on the damage popups kept in pool element 10.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainRoomTests
{
    // The introduction as its animation events come, up to the player's control.
    public static Session Fight(Session s = null)
    {
        // When an existing session is passed in, it continues with a new load of Main Room instead
        // of a fresh session.
        s = s ?? new Session();
        s.Type("load \"Main Room\"", "event Player PlayerSayIntroReply", "event Boss BossSayStartReply", "event Boss ShowVSPortraits",
            "event Boss ShowStageTitle", "event \"Inform Title\" StopTime", "event Boss ShowFightTitle", "event Boss CreateImpactWave",
            "event Boss TeleportPlayer", "event Boss EndIntroduction");
        return s;
    }

    /// <summary>
    /// Invariant culture writes a dot as the decimal separator, so the numbers in the drag command
    /// look the same under any system locale.
    /// </summary>
    static string F(float f) { return f.ToString(CultureInfo.InvariantCulture); }

    // Walks up to just left of the boss and swings the sword at it: the hit lands on the first of four events.
    public static void HitBoss(Session s)
    {
        // At most 300 steps of 0.02 s (6 s of game time) are tried, and the loop stops once the
        // player is within 0.15 of the point one unit left of the boss.
        for (int i = 0; i < 300; i++)
        {
            Vector2 d = (Vector2)(s.Find("Boss").transform.position - new Vector3(1f, 0, 0) - s.Find("Player").transform.position);
            if (d.magnitude < 0.15f) break;
            // The joystick offset is capped at 100 and shrinks near the target: a gap of 0.5 gives
            // 50, while a gap of 2 still gives 100.
            Vector2 step = d.normalized * Mathf.Min(100f, d.magnitude * 100f);
            s.Type("drag \"Joystick Move/Handle\" " + F(step.x) + " " + F(step.y), "wait 0.02");
        }
        // The move stick is released before attacking, so the player stands still while the four
        // SwordHit events fire.
        s.Type("release \"Joystick Move/Handle\"", "drag \"Joystick Attack/Handle\" 100 0", "play Player \"Sword Attack 1\"", "wait 0.1",
            "event Player SwordHit", "event Player SwordHit", "event Player SwordHit", "event Player SwordHit", "release \"Joystick Attack/Handle\"");
    }

    static void BossTurn(Session s)
    {
        // One skill turn takes a second of waits: four action events, 0.7 s, the end event, then
        // 0.3 s before the boss picks its next skill.
        s.Type("event Boss CallSkillAnimationAction", "event Boss CallSkillAnimationAction", "event Boss CallSkillAnimationAction",
            "event Boss CallSkillAnimationAction", "wait 0.7", "event Boss EndSkillAnimation", "wait 0.3");
    }

    [Fact]
    public void R1_TheIntroductionLeadsToTheFirstStage()
    {
        // Deleting all saves makes this the first game, which is expected to use the fixed stage
        // order 1..8.
        PlayerPrefs.DeleteAll();
        Session s = new Session("Main Room");
        Assert.True(s.Get<AudioSource>("Intro Music").isPlaying);
        Assert.False(s.Get<AudioSource>("Background Music").isPlaying);
        Assert.False(s.Get<PlayerController>("Player").enabled);
        Assert.False(s.Get<Button>("Dash").interactable);
        s.Type("event Player PlayerSayIntroReply", "event Boss BossSayStartReply", "event Boss ShowVSPortraits", "event Boss ShowStageTitle");
        GameManager manager = s.Get<GameManager>("Game Manager");
        // The expected replies are read from the manager's own arrays at its current index, not
        // hard-coded.
        Assert.Equal(manager.introDialogPlayerReplies[manager.introDialogRepliesIdx], s.Get<Text>("Player Dialog Table/Text").text);
        Assert.Equal(manager.introDialogBossReplies[manager.introDialogRepliesIdx], s.Get<Text>("Boss Dialog Table/Text").text);
        Assert.True(s.Find("VS Screen(Clone)").transform.parent == s.Find("Front UI Canvas").transform);
        Assert.Equal("STAGE 1", s.Get<Text>("Stage Inform").text);
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, s.Get<BossController>("Boss").stagesOrder);
        Assert.IsType<AstralStage>(s.Get<BossController>("Boss").curBossState);

        // Skipping the intro runs time at 20x and starts the background music early; time is back
        // to 1 once EndIntroduction has fired.
        s.Type("click \"Skip Intro\"");
        Assert.Equal(20f, Time.timeScale);
        Assert.True(s.Get<AudioSource>("Background Music").isPlaying);
        s.Type("event Boss CreateImpactWave", "event Boss EndIntroduction", "wait 0.1");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(s.Find("Impact Wave(Clone)").activeSelf);
        Assert.True(s.Get<PlayerController>("Player").enabled);
        Assert.True(s.Get<CameraFollow>("Main Camera").enabled);
        Assert.True(s.Get<Button>("Dash").interactable);
        Assert.NotNull(s.Get<BossController>("Boss").curBossState.curBossSkill);
        s.NoErrors();

        // A second load counts as the next game and swaps each pair in the stage order.
        s.Type("load \"Main Room\"", "event Boss ShowStageTitle");
        Assert.Equal(new[] { 2, 1, 4, 3, 6, 5, 8, 7 }, s.Get<BossController>("Boss").stagesOrder);
    }

    [Fact]
    public void R2_TheBossFightsWithItsStagesSkills()
    {
        Session s = Fight();
        ObjectPoolerSimple pool = s.Get<ObjectPoolerSimple>("Object Pooler");
        s.Get<GameManager>("Game Manager").playerIsInvulnerable = true;
        // Invulnerability keeps the player alive through 25 one-second turns. Active objects are
        // then summed over every pool element except 0 and 10, where element 10 holds damage
        // popups.
        for (int i = 0; i < 25; i++) BossTurn(s);
        int used = pool.pooledElements.Where((e, i) => i > 0 && i != 10).Sum(e => e.pooledObjectsList.Count(o => o.activeSelf));
        Assert.True(used > 0);
        s.NoErrors();
    }

    [Fact]
    public void R2_MeteorRainsSpawnOnceAndStopWithTheSkill()
    {
        Session s = Fight();
        ObjectPoolerSimple pool = s.Get<ObjectPoolerSimple>("Object Pooler");
        BossController boss = s.Get<BossController>("Boss");
        s.Get<GameManager>("Game Manager").playerIsInvulnerable = true;
        boss.curBossState.ChoiseOfAction(new bsMeteorObstaclesRain(3));
        s.Type("event Boss CallSkillAnimationAction", "wait 0.05");
        // Obstacle rain draws from element 21 and meteor rain from element 7; 1.5 s after the
        // skill ends the count is still 2, so no further meteors appear.
        Assert.Equal(1, pool.pooledElements[21].pooledObjectsList.Count(o => o.activeSelf));
        boss.curBossState.ChoiseOfAction(new bsMeteorRain(3));
        s.Type("event Boss CallSkillAnimationAction", "wait 0.05");
        Assert.Equal(2, pool.pooledElements[7].pooledObjectsList.Count(o => o.activeSelf));
        s.Type("event Boss EndSkillAnimation", "wait 1.5");
        Assert.Equal(2, pool.pooledElements[7].pooledObjectsList.Count(o => o.activeSelf));
        s.NoErrors();
    }

    [Fact]
    public void R3_HittingTheBoss()
    {
        Session s = Fight();
        GameManager manager = s.Get<GameManager>("Game Manager");
        manager.playerIsInvulnerable = true;
        // A drag on the attack stick alone must set the Sword Attack animator flag.
        s.Type("drag \"Joystick Attack/Handle\" 100 0", "wait 0.05");
        Assert.True(s.Get<Animator>("Player").GetBool("Sword Attack"));
        s.Type("release \"Joystick Attack/Handle\"");
        HitBoss(s);
        int hp = manager.bossHP;
        // The hit takes 1000..3000 of 100000 HP. The text uses dots as thousands separators (98765
        // → "98.765"), and the bar is 0.004 wide per HP, 400 at full.
        Assert.InRange(100000 - hp, 1000, 3000);
        Assert.Equal(hp.ToString("##,#").Replace(',', '.'), s.Get<Text>("Boss HP Bar/Text").text);
        Assert.Equal(hp * 0.004f, ((RectTransform)s.Find("Boss HP Bar/Health Line").transform).sizeDelta.x, 2);
        // Ultimate points grow by exactly the damage dealt.
        Assert.Equal(100000 - hp, s.Get<PlayerUltimateSettings>("Player").ultimatePointsCount);
        Assert.True(s.Get<ParticleSystem>("Boss/Blood").isPlaying);
        Assert.Contains(s.Get<ObjectPoolerSimple>("Object Pooler").pooledElements[10].pooledObjectsList, o => o.activeSelf && o.GetComponent<Text>().text.StartsWith("- " + (100000 - hp)));
        s.NoErrors();
    }
}
