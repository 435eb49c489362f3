/*
 * Runs boss-fight flows end to end through a Session: death and relive, reward windows and ads,
 * pause and scene exits, stage change, the final win, camera behaviour, depth sorting and debug
 * tools. Each test enters the fight with MainRoomTests.Fight and often sets playerIsInvulnerable
 * so the player survives while hitting. It then fires animation events by hand with "event"
 * commands and advances game time with "wait". After each step it checks objects, PlayerPrefs and
 * Time.timeScale. Most tests finish with NoErrors over everything the host printed.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StageTests
{
    [Fact]
    public void R6_DeathScoreAndRelive()
    {
        Session s = MainRoomTests.Fight(new Session());
        GameManager manager = s.Get<GameManager>("Game Manager");
        manager.playerIsInvulnerable = true;
        MainRoomTests.HitBoss(s);
        // The boss is expected to start at 100000 HP, so the difference is what HitBoss dealt; for
        // example, 98500 left means 1500 dealt, and that number must reappear as score and max
        // score.
        int dealt = 100000 - manager.bossHP;
        manager.playerIsInvulnerable = false;
        s.Type("click \"Kill Player\"", "wait 1.2");
        Assert.Equal(dealt, manager.playerScore);
        Assert.Equal(dealt, PlayerPrefs.GetInt("Max Score"));
        Assert.True(s.Find("Record Label").activeSelf);
        Assert.False(s.Find("Gameplay UI").activeSelf);
        Assert.True(s.Get<CameraFollow>("Main Camera").deathCameraMode);
        Assert.Equal("STAGE 1", s.Get<Text>("Stage Text").text);
        // The death screen shows a rune balance of 100 and a relive price of 25, which is why the
        // balance is 75 (100 - 25) after the relive click.
        Assert.Equal("100", s.Get<Text>("Player Death UI/Rune Balance Text").text);
        Assert.Equal("25", s.Get<Text>("Relive Button Text").text);
        Assert.Equal(Color.white, s.Get<Text>("Relive Button Text").color);
        Assert.Equal(dealt.ToString(), s.Get<Text>("Score Text").text);
        // The score bar fills against an 800000 scale: 1500 damage gives 1500 / 800000 = 0.001875,
        // compared to four decimal places.
        Assert.Equal(dealt / 800000f, s.Get<Image>("Player Death UI/Score Bar/Score Line").fillAmount, 4);

        s.Type("event Player CreateGhost", "wait 1", "click \"Relive Button\"");
        Assert.Equal(75, PlayerPrefs.GetInt("Rune Balance"));
        s.Type("wait 1.5");
        Assert.False(s.Get<Animator>("Player").GetBool("Dead"));
        // Find throws HostError when nothing matches the path, so Assert.Throws here checks that
        // the ghost is gone after reliving.
        Assert.Throws<HostError>(() => s.Find("Player Ghost(Clone)"));
        Assert.IsType<bsIdle>(s.Get<BossController>("Boss").curBossState.curBossSkill);
        // Only after these two events fire is the relive complete: playerDead clears, HP is 5 and
        // the gameplay UI is back.
        s.Type("event Player ReturnPlayerOperability", "event Player EndUIDeathEffect");
        Assert.False(manager.playerDead);
        Assert.Equal(5, manager.playerHP);
        Assert.True(s.Find("Gameplay UI").activeSelf);
        s.NoErrors();
    }

    [Fact]
    public void R6_RewardWindowsAdButtonAndBanner()
    {
        Session s = MainRoomTests.Fight(new Session());
        BossController boss = s.Get<BossController>("Boss");
        s.Type("click \"Kill Player\"", "event Player CreateRewardWindow");
        int cost = int.Parse(s.Get<Text>("Choose Reward Window(Clone)/Window/Box 1/Cost Text").text);
        Assert.InRange(cost, 18, 67);
        s.Type("click \"Choose Reward Window(Clone)/Window/Box 1\"", "click \"Choose Reward Window(Clone)/Window/Close Button\"",
            "event \"Choose Reward Window(Clone)/Window\" DestroyForParent");
        // Choosing Box 1 adds its cost to the 100-rune balance, so a cost of 40 gives 140, and the
        // boss counts one stage whose reward was received.
        Assert.Equal(100 + cost, PlayerPrefs.GetInt("Rune Balance"));
        Assert.Equal(1, boss.countOfStagesWhichRewardReceived);

        // With zero runes the 25-rune relive can't be paid, so the reopened window is expected to
        // switch the relive button off and the ad button on.
        PlayerPrefs.SetInt("Rune Balance", 0);
        s.Type("event Player CreateRewardWindow");
        Assert.Contains("Turn Off", s.Get<Animator>("Relive Button").triggers);
        Assert.Contains("Turn On", s.Get<Animator>("Show Ad Button").triggers);
        // The rewarded-video callback is invoked directly, without an ad click, and no reward
        // window may exist afterwards.
        s.Get<InputManager>("Input Manager").onRewardedVideoClosed();
        Assert.Throws<HostError>(() => s.Find("Choose Reward Window(Clone)"));
        // The window opened from the ad button is flagged isAdReward, and its Box 2 cost range of
        // 33 to 118 lies above Box 1's 18 to 67.
        s.Type("click \"Show Ad Button\"");
        Assert.True(s.Find("Choose Reward Window(Clone)/Window").GetComponent<ChooseRewardWindow>().isAdReward);
        int adCost = int.Parse(s.Get<Text>("Choose Reward Window(Clone)/Window/Box 2/Cost Text").text);
        Assert.InRange(adCost, 33, 118);
        s.Type("click \"Choose Reward Window(Clone)/Window/Box 2\"", "click \"Choose Reward Window(Clone)/Window/Close Button\"");
        Assert.Contains("Turn On", s.Get<Animator>("Relive Button").triggers);

        // The first three ShowAd events print no banner line; the fourth is the first to put
        // "[ads] banner shown" into the captured lines.
        s.Type("event Player ShowAd", "event Player ShowAd", "event Player ShowAd");
        Assert.DoesNotContain("[ads] banner shown", s.Lines);
        s.Type("event Player ShowAd");
        Assert.Contains("[ads] banner shown", s.Lines);
        s.NoErrors();
    }

    [Fact]
    public void R6_ARewardWindowClosedUnopenedSwapsToTheAdButton()
    {
        Session s = MainRoomTests.Fight(new Session());
        s.Type("click \"Kill Player\"");
        // The balance is zeroed after the death screen is up, so closing the window without
        // choosing a box meets an unaffordable relive and brings up the ad button.
        PlayerPrefs.SetInt("Rune Balance", 0);
        s.Type("event Player CreateRewardWindow", "click \"Choose Reward Window(Clone)/Window/Close Button\"");
        Assert.Contains("Turn On", s.Get<Animator>("Show Ad Button").triggers);
        s.NoErrors();
    }

    [Fact]
    public void R6_WithNoVideoTheReliveButtonStaysAndTheAdButtonIsLocked()
    {
        // The second constructor argument is passed to the Interpreter as noVideo.
        Session s = MainRoomTests.Fight(new Session(null, true));
        s.Type("click \"Kill Player\"", "event Player CreateRewardWindow", "click \"Choose Reward Window(Clone)/Window/Box 1\"");
        PlayerPrefs.SetInt("Rune Balance", 0);
        s.Type("click \"Choose Reward Window(Clone)/Window/Close Button\"");
        // Unlike the default session, the relive button is not switched off here even though the
        // balance is zero.
        Assert.DoesNotContain("Turn Off", s.Get<Animator>("Relive Button").triggers);
        s.Type("event \"Choose Reward Window(Clone)/Window\" DestroyForParent", "event Player CreateRewardWindow");
        Assert.Contains("Turn On", s.Get<Animator>("Show Ad Button").triggers);
        // The ad button is shown but can't be used, and clicking it opens no reward window.
        Assert.False(s.Get<Button>("Show Ad Button").interactable);
        s.Type("click \"Show Ad Button\"");
        Assert.Throws<HostError>(() => s.Find("Choose Reward Window(Clone)"));
        s.NoErrors();
    }

    [Fact]
    public void R7_PauseResumeRestartAndExit()
    {
        Session s = MainRoomTests.Fight();
        s.Get<GameManager>("Game Manager").playerIsInvulnerable = true;
        // The object spawned with index 1 at (4, -4) serves as a moving probe: it must not move
        // while timeScale is 0, and its y must grow after resuming.
        Transform shell = FightTests.Spawn(s, 1, new Vector3(4, -4, 0)).transform;
        // Time stops only when the StopTime event of the OOC UI Screen fires, so the positions are
        // sampled after it.
        s.Type("click Pause", "wait 1", "event \"OOC UI Screen\" StopTime");
        Vector3 held = shell.position, boss = s.Find("Boss").transform.position;
        s.Type("wait 1");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(held, shell.position);
        Assert.Equal(boss, s.Find("Boss").transform.position);
        Assert.True(s.Find("Pause UI").activeSelf);
        Assert.False(s.Find("Gameplay UI").activeSelf);
        Assert.True(s.Get<CameraFollow>("Main Camera").pauseCameraMode);
        s.Type("click \"Resume Button\"", "wait 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(shell.position.y > held.y);
        Assert.False(s.Find("Pause UI").activeSelf);
        Assert.True(s.Find("Gameplay UI").activeSelf);
        Assert.False(s.Get<CameraFollow>("Main Camera").pauseCameraMode);
        // Restart loads the Start Room and Menu loads the Main Menu; both must leave timeScale at
        // 1 despite the pause, and Fight(s) re-enters the fight on the same session in between.
        s.Type("click Pause", "event \"OOC UI Screen\" StopTime", "click \"Pause UI/Restart Button\"");
        Assert.Equal("Start Room", Application.loadedLevelName);
        Assert.Equal(1f, Time.timeScale);
        MainRoomTests.Fight(s);
        s.Type("click Pause", "event \"OOC UI Screen\" StopTime", "click \"Pause UI/Menu Button\"");
        Assert.Equal("Main Menu", Application.loadedLevelName);
        Assert.Equal(1f, Time.timeScale);
        s.NoErrors();
    }

    [Fact]
    public void R8_BeatingAStageBringsTheNext()
    {
        Session s = MainRoomTests.Fight();
        GameManager manager = s.Get<GameManager>("Game Manager");
        BossController boss = s.Get<BossController>("Boss");
        manager.playerIsInvulnerable = true;
        // With only 500 HP left, one HitBoss kills the boss and starts the stage change instead of
        // a partial hit.
        manager.bossHP = 500;
        MainRoomTests.HitBoss(s);
        Assert.True(manager.bossDead);
        Assert.False(boss.enabled);
        Assert.Equal("Boss Change Stage", boss.anim.runtimeAnimatorController.name);
        Assert.True(s.Get<CameraFollow>("Main Camera").cinematicCameraMode);
        // The stage-change events are fired by hand. The boss moves to (0, 3), its HP refills to
        // 100000 and is shown as "100.000" with a dot as thousands separator, and the camera
        // settles within 0.1 of (0, 1).
        s.Type("event Boss MoveBossToCenter", "event Boss BossRelive", "wait 1.5");
        Assert.Equal(new Vector3(0, 3, 0), boss.transform.position);
        Assert.True(Vector2.Distance(s.Find("Main Camera").transform.position, new Vector2(0, 1)) < 0.1f);
        Assert.Equal(100000, manager.bossHP);
        Assert.Equal("100.000", s.Get<Text>("Boss HP Bar/Text").text);
        // The title event stops time. The title reads STAGE 2 while the stage table sprite is
        // "Stage Num 1", one below the displayed stage number.
        s.Type("event Boss ShowStageTitle", "event \"Inform Title\" StopTime", "wait 1");
        Assert.Equal("STAGE 2", s.Get<Text>("Stage Inform").text);
        Assert.Equal("Stage Num 1", s.Get<Image>("Stage Table Num").sprite.name);
        Assert.Equal(0f, Time.timeScale);
        // Continue plus EndChangeState restore time and re-enable the boss in the DeathRaysStage
        // state with a skill already set, while the Skill button stays non-interactable.
        s.Type("click \"Continue Button Screen\"", "event Boss EndChangeState");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(boss.enabled);
        Assert.IsType<DeathRaysStage>(boss.curBossState);
        Assert.NotNull(boss.curBossState.curBossSkill);
        Assert.False(s.Get<Button>("Skill").interactable);
        s.NoErrors();
    }

    [Fact]
    public void R9_WinningTheLastStage()
    {
        Session s = MainRoomTests.Fight();
        GameManager manager = s.Get<GameManager>("Game Manager");
        BossController boss = s.Get<BossController>("Boss");
        manager.playerIsInvulnerable = true;
        // numOfCurState is set to 8 so that killing the boss triggers the final sequence, and the
        // win writes a Max Score of 1000000.
        boss.numOfCurState = 8;
        manager.bossHP = 500;
        MainRoomTests.HitBoss(s);
        Assert.Equal("Boss Final", boss.anim.runtimeAnimatorController.name);
        Assert.True(s.Get<CameraFollow>("Main Camera").finalCameraMode);
        Assert.Equal(1000000, PlayerPrefs.GetInt("Max Score"));
        // The finale events are fired in order and two seconds pass. Then pool element 21 must
        // have an active object, and the flash must sit under the Front UI Canvas.
        s.Type("event Boss StartFloorGlowing", "event Boss StartMeteorsFalling", "event Boss CreateFinalFlash", "event Boss CreateFinalMagicWave",
            "event Boss CreateFinalUltimateEffect", "event Boss TurnOffUI", "event Boss TurnOffPlayerAndBossColliders", "wait 2");
        Assert.Contains(s.Get<ObjectPoolerSimple>("Object Pooler").pooledElements[21].pooledObjectsList, o => o.activeSelf);
        Assert.True(s.Find("Final Flash(Clone)").transform.parent == s.Find("Front UI Canvas").transform);
        Assert.False(s.Find("Stage UI").activeSelf);
        Assert.False(s.Get<BoxCollider2D>("Boss").enabled);
        // After 6.5 seconds of volume decrease, the background music must be below 0.05 volume
        // while the final music plays.
        s.Type("event \"Final Titles Creator\" CreateTitles", "event \"Final Titles Creator\" StartOfVolumeDecreasing", "wait 6.5",
            "event \"Final Titles Creator\" PlayFinalTitlesMusic");
        Assert.Contains("Show", s.Get<Animator>("Final Titles(Clone)").triggers);
        Assert.True(s.Get<AudioSource>("Background Music").volume < 0.05f);
        Assert.True(s.Get<AudioSource>("Final Music").isPlaying);
        s.Type("event \"Final Level Loader\" FinalMainMenuLoad");
        Assert.Equal("Main Menu", Application.loadedLevelName);
        // Re-entering the fight from the Main Menu lets the second exit path, LoadStartRoomScene
        // on the titles, be checked; it also ends in the Main Menu, not the Start Room.
        MainRoomTests.Fight(s);
        s.Type("event \"Final Titles Creator\" CreateTitles", "event \"Final Titles(Clone)\" LoadStartRoomScene");
        Assert.Equal("Main Menu", Application.loadedLevelName);
        s.NoErrors();
    }

    [Fact]
    public void R10_TheCameraFollowsShakesAndChangesMode()
    {
        Session s = MainRoomTests.Fight();
        s.Get<GameManager>("Game Manager").playerIsInvulnerable = true;
        // After three seconds the camera must sit within 0.5 of the player–boss midpoint raised by
        // one unit; a player at (4, -5) and a boss at (0, 3) would give (2, -1) + (0, 1) = (2, 0).
        s.Find("Player").transform.position = new Vector3(4, -5, 0);
        s.Type("wait 3");
        Transform camera = s.Find("Main Camera").transform;
        Vector3 between = (s.Find("Player").transform.position + s.Find("Boss").transform.position) / 2f + new Vector3(0, 1, 0);
        Assert.True(Vector2.Distance(camera.position, between) < 0.5f);
        Assert.InRange(s.Get<Camera>("Main Camera").orthographicSize, 4.5f, 8f);
        s.Type("event Boss CreateImpactWave");
        // The impact wave gives the camera's Rigidbody2D an upward velocity, which acts as the
        // shake.
        Assert.True(s.Get<Rigidbody2D>("Main Camera").velocity.y > 0);
        s.Get<GameManager>("Game Manager").playerIsInvulnerable = false;
        s.Type("click \"Kill Player\"", "wait 1");
        // On death the camera zooms to size 4, its shake stops, and it sits 0.9 below the player's
        // y, each within the given precision.
        Assert.Equal(4f, s.Get<Camera>("Main Camera").orthographicSize, 2);
        Assert.True(s.Get<Rigidbody2D>("Main Camera").velocity.magnitude < 0.01f);
        Assert.Equal(s.Find("Player").transform.position.y - 0.9f, camera.position.y, 1);
        s.NoErrors();
    }

    [Fact]
    public void R11_DepthSortingAndShadows()
    {
        Session s = MainRoomTests.Fight();
        s.Get<GameManager>("Game Manager").playerIsInvulnerable = true;
        s.Type("wait 0.1");
        Assert.Equal("Characters Back", s.Get<SpriteRenderer>("Boss").sortingLayerName);
        Assert.Equal("Characters Front", s.Get<SpriteRenderer>("Player").sortingLayerName);
        // After a short move and release, the shadow is expected at the hero's x and 0.4 below the
        // hero's y.
        s.Type("drag \"Joystick Move/Handle\" 100 0", "wait 0.5", "release \"Joystick Move/Handle\"", "wait 0.05");
        Vector3 hero = s.Find("Player").transform.position;
        Assert.Equal(hero.x, s.Find("Shadow").transform.position.x, 3);
        Assert.Equal(hero.y - 0.4f, s.Find("Shadow").transform.position.y, 3);

        ObjectPoolerSimple pool = s.Get<ObjectPoolerSimple>("Object Pooler");
        // Three pooled objects of index 6 are placed at heights 0, 1 and 2. Sorting within one
        // layer gives orders 0, -1 and -2, so higher objects are drawn behind lower ones.
        GameObject[] tiles = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            tiles[i] = pool.GetPooledObject(6);
            tiles[i].transform.position = new Vector3(i, i, 0);
            tiles[i].SetActive(true);
        }
        s.Get<ChangingSortingLayers>("Sorting Layers").SortPooledObjectsWithinOneLayer(6, true, 0);
        Assert.Equal(new[] { 0, -1, -2 }, System.Array.ConvertAll(tiles, t => t.GetComponent<SpriteRenderer>().sortingOrder));
        s.NoErrors();
    }

    [Fact]
    public void R12_DebugTools()
    {
        Session s = MainRoomTests.Fight();
        // Space toggles time: the first press stops it and the second restores it.
        Assert.Equal("Cursor", Cursor.current.name);
        s.Type("key Space", "wait 0.1");
        Assert.Equal(0f, Time.timeScale);
        s.Type("key Space", "wait 0.6");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("60 FPS", s.Get<Text>("FPS Text").text);
        Assert.Equal(Color.green, s.Get<Text>("FPS Text").color);
        s.Type("click \"Stop Time\"");
        Assert.Equal(0f, Time.timeScale);
        // Godlike sets player HP to 10000. The object spawned with index 31 on the player then
        // costs exactly 1 HP (10000 to 9999), and the health bar sprite and fist animator react.
        s.Type("click \"Normal Speed\"", "click Godlike");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(10000, s.Get<GameManager>("Game Manager").playerHP);
        FightTests.Spawn(s, 31, s.Find("Player").transform.position);
        s.Type("wait 0.1");
        Assert.Equal(9999, s.Get<GameManager>("Game Manager").playerHP);
        Assert.Equal("Player HB 8", s.Get<Image>("Player HB").sprite.name);
        Assert.Contains("Hit 2", s.Get<Animator>("Player HB Fist").triggers);
        // Add Money raises the 100-rune balance by 10 to 110 and refreshes the label on the death
        // screen.
        s.Type("click \"Add Money\"");
        Assert.Equal(110, PlayerPrefs.GetInt("Rune Balance"));
        Assert.Equal("110", s.Get<Text>("Player Death UI/Rune Balance Text").text);
        s.Type("event \"Run Damage Aura(Clone)\" DestroyThis", "wait 2", "click \"Kill Player\"");
        Assert.True(s.Get<GameManager>("Game Manager").playerDead);
        s.NoErrors();

        // Loading Main Room directly gives a camera size of 10.8 and a y of -2.37. These checks
        // come after NoErrors, so output from this load is not checked for errors.
        s.Type("load \"Main Room\"");
        Assert.Equal(10.8f, s.Get<Camera>("Main Camera").orthographicSize, 3);
        Assert.Equal(-2.37f, s.Find("Main Camera").transform.position.y, 3);
    }
}
