/*
 * Drives the main menu through scripted Session commands (click, wait, load, event) and checks the
 * results in scene components fetched by path, in saved PlayerPrefs values and in the log lines
 * the session collects. Every test starts from a new Session, and the expected numbers assume a
 * fresh save with 100 runes and level-1 upgrades. Animation events are fired by hand with "event",
 * so anything the menu commits only at the end of an animation, such as an upgrade level, changes
 * only after that command. Most tests end with NoErrors, so an error line in the log fails them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests
{
    /// <summary>
    /// Buy Button tints that M3 expects: Green when the balance covers the price, Red when it does
    /// not.
    /// </summary>
    static readonly Color Green = new Color32(30, 148, 61, 255);
    static readonly Color Red = new Color32(168, 0, 0, 255);

    [Fact]
    public void M1_FirstLaunchWritesTheStarterKitAndShowsHelpOnce()
    {
        Session s = new Session();
        // A fresh save opens with 100 runes and both the dash cooldown and sword damage upgrades
        // at level 1.
        Assert.Equal("ВСЕГО: 100", s.Get<Text>("Rune Balance Text").text);
        Assert.Equal(1, PlayerPrefs.GetInt("Player Dash Cooldown Level"));
        Assert.Equal(1, PlayerPrefs.GetInt("Player Sword Damage Level"));
        // The help window's Show trigger must not fire by 1.1 s but must fire by 1.3 s, so these
        // two waits bracket its delay.
        s.Type("wait 1.1");
        Assert.DoesNotContain("Show", s.Get<Animator>("Start Help Window").triggers);
        s.Type("wait 0.2");
        Assert.Contains("Show", s.Get<Animator>("Start Help Window").triggers);

        // Max Score is set before the menu is reloaded, and for this value the reloaded menu fills
        // the score line to exactly half.
        PlayerPrefs.SetInt("Max Score", 400000);
        s.Type("click \"Fight Button\"", "load \"Main Menu\"", "wait 0.9");
        Assert.Equal(0.5f, s.Get<Image>("Score Line").fillAmount, 3);
        // The banner must not appear 0.9 s after the reload but must appear by 2.4 s, and the help
        // window must not show a second time.
        Assert.DoesNotContain("[ads] banner shown", s.Lines);
        s.Type("wait 0.2", "wait 1.3");
        Assert.Contains("[ads] banner shown", s.Lines);
        Assert.DoesNotContain("Show", s.Get<Animator>("Start Help Window").triggers);
        // Three more reloads with different dwell times must leave the running total of banners at
        // exactly two.
        s.Type("load \"Main Menu\"", "wait 1.1", "load \"Main Menu\"", "wait 0.5", "load \"Main Menu\"", "wait 1.1");
        Assert.Equal(2, s.Lines.Count(l => l == "[ads] banner shown"));
        s.NoErrors();
    }

    [Fact]
    public void M1_RewardButtonTurnsOffWithoutAVideo()
    {
        Session s = new Session();
        // In a default session, even 61 s of waiting must not turn the reward button off.
        s.Type("wait 61");
        Assert.DoesNotContain("Turn Off", s.Get<Animator>("Reward Button").triggers);
        // A session made with the second argument true fires Turn Off at once, and the button on
        // the lower screen is not interactable.
        s = new Session(null, true);
        Assert.Contains("Turn Off", s.Get<Animator>("Reward Button").triggers);
        s.Type("click \"Down Button\"");
        Assert.False(s.Get<Button>("Reward Button").interactable);
        s.NoErrors();
    }

    [Fact]
    public void M2_HelpWindowPagesClosesAndShowsTheGiftOnce()
    {
        Session s = new Session();
        // Waiting 1.3 s lets the help window open; one Next click plus the UpdateTable animation
        // event moves it to the second page.
        s.Type("wait 1.3", "click \"Next Button\"", "event \"Start Help Window\" UpdateTable");
        Assert.Equal("Attack with the right stick", s.Get<Text>("Table Text").text);
        // Two more Next clicks past the last page close the window.
        s.Type("click \"Next Button\"", "click \"Next Button\"");
        Assert.Contains("Close", s.Get<Animator>("Start Help Window").triggers);

        // Reopening through Help Button and firing ResetWindow returns to the first page and
        // reveals the gift notification.
        s.Type("click \"Help Button\"", "event \"Start Help Window\" ResetWindow");
        Assert.Equal("Move with the left stick", s.Get<Text>("Table Text").text);
        Assert.True(s.Find("Gift Notification").activeSelf);
        s.Type("click \"Gift Notification/Hide Button\"");
        Assert.False(s.Find("Gift Notification").activeSelf);
        // A second reset must not bring the hidden gift back, so it is shown only once.
        s.Type("event \"Start Help Window\" ResetWindow");
        Assert.False(s.Find("Gift Notification").activeSelf);
        s.NoErrors();
    }

    [Fact]
    public void M3_UpgradingAStatPaysRaisesAndEndsFull()
    {
        Session s = new Session();
        // The first sword upgrade costs 40 of the starting 100 runes, so the buy button is green.
        s.Type("click \"Sword Upgrade\"");
        Assert.Equal("40", s.Get<Text>("Price Text").text);
        Assert.Equal(Green, s.Get<Image>("Buy Button").color);
        s.Type("click \"Buy Button\"");
        Assert.Equal("ВСЕГО: 60", s.Get<Text>("Rune Balance Text").text);
        // The runes are paid at once, but the saved level rises only when the ChangeIcon event
        // fires, after which the button shows the next price.
        Assert.Equal(1, PlayerPrefs.GetInt("Player Sword Damage Level"));
        s.Type("event \"Sword Upgrade\" ChangeIcon");
        Assert.Equal(2, PlayerPrefs.GetInt("Player Sword Damage Level"));
        Assert.Equal("90", s.Get<Text>("Sword Upgrade/Text").text);

        // With 60 runes the price of 90 cannot be paid: the button turns red and Buy leaves the
        // level at 2.
        s.Type("click \"Sword Upgrade\"");
        Assert.Equal(Red, s.Get<Image>("Buy Button").color);
        s.Type("click \"Buy Button\"");
        Assert.Equal(2, s.Get<UpgradeStatButton>("Sword Upgrade").curUpgradeLevel);

        // Two Add Runes clicks give 60 + 200 = 260 runes. The two purchases then cost 250
        // together, leaving 10 and reaching level 4, where the text reads FULL and the rune icon
        // is hidden.
        s.Type("click \"Add Runes Button\"", "click \"Add Runes Button\"", "click \"Sword Upgrade\"", "click \"Buy Button\"",
            "click \"Sword Upgrade\"", "click \"Buy Button\"", "event \"Sword Upgrade\" ChangeIcon");
        Assert.Equal("FULL", s.Get<Text>("Sword Upgrade/Text").text);
        Assert.False(s.Find("Sword Upgrade/Small Rune Icon").activeSelf);
        Assert.Equal(4, PlayerPrefs.GetInt("Player Sword Damage Level"));
        Assert.Equal("ВСЕГО: 10", s.Get<Text>("Rune Balance Text").text);
        s.NoErrors();
    }

    [Fact]
    public void M4_UltimatesAreBoughtChosenAndSwitched()
    {
        Session s = new Session();
        // On a fresh save Ultimate 1 is already chosen, so its panel shows a word instead of a
        // price.
        s.Type("click \"Ultimate 1\"");
        Assert.Equal("ВЫБРАНО", s.Get<Text>("Price Text For Word").text);
        s.Type("click \"Close Button\"", "click \"Ultimate 2\"");
        Assert.Equal("150", s.Get<Text>("Price Text").text);
        // 150 is more than the 100 runes, so Buy changes neither the chosen ultimate nor the
        // bought flag.
        s.Type("click \"Buy Button\"");
        Assert.Equal(1, PlayerPrefs.GetInt("Choosed Ultimate"));
        Assert.Equal(0, PlayerPrefs.GetInt("Ultimate 2 Is Bought"));

        // After Add Runes the balance is 200 and the purchase goes through (200 − 150 = 50).
        // Ultimate 2 becomes chosen and Ultimate 1 gets the Unchoose trigger.
        s.Type("click \"Add Runes Button\"", "click \"Ultimate 2\"", "click \"Buy Button\"");
        Assert.Equal(2, PlayerPrefs.GetInt("Choosed Ultimate"));
        Assert.Equal(1, PlayerPrefs.GetInt("Ultimate 2 Is Bought"));
        Assert.Equal(50, PlayerPrefs.GetInt("Rune Balance"));
        Assert.Contains("Unchoose", s.Get<Animator>("Ultimate 1").triggers);

        // An owned ultimate that is not chosen shows the select word, and Buy switches back to it
        // without charging.
        s.Type("click \"Ultimate 1\"");
        Assert.Equal("ВЫБРАТЬ", s.Get<Text>("Price Text For Word").text);
        s.Type("click \"Buy Button\"");
        Assert.Equal(1, PlayerPrefs.GetInt("Choosed Ultimate"));
        Assert.Equal(50, PlayerPrefs.GetInt("Rune Balance"));
        s.NoErrors();
    }

    [Fact]
    public void M5_RewardedVideoOpensTheRewardWindow()
    {
        Session s = new Session();
        // Calling the rewarded-video callback before the reward button was pressed must not create
        // the reward window; Find throws HostError for a missing object.
        s.Get<MenuUIController>("Menu UI").onRewardedVideoClosed();
        Assert.Throws<HostError>(() => s.Find("Choose Reward Window(Clone)"));
        s.Type("click \"Down Button\"");
        Assert.True(s.Get<Button>("Reward Button").interactable);
        s.Type("click \"Reward Button\"");
        // The cost of Box 3 varies within 33..118, so the test reads it from the window and checks
        // that the balance grows by exactly that amount.
        int cost = int.Parse(s.Get<Text>("Choose Reward Window(Clone)/Window/Box 3/Cost Text").text);
        Assert.InRange(cost, 33, 118);
        s.Type("click \"Choose Reward Window(Clone)/Window/Box 3\"");
        Assert.Equal(100 + cost, PlayerPrefs.GetInt("Rune Balance"));
        Assert.Equal("ВСЕГО: " + (100 + cost), s.Get<Text>("Rune Balance Text").text);
        Assert.Contains("Open", s.Get<Animator>("Choose Reward Window(Clone)/Window/Box 3").triggers);
        s.Type("click \"Choose Reward Window(Clone)/Window/Close Button\"");
        Assert.Contains("End", s.Get<Animator>("Choose Reward Window(Clone)/Window").triggers);
        s.NoErrors();
    }

    [Fact]
    public void M6_OtherMenuButtons()
    {
        Session s = new Session();
        s.Type("click \"Down Button\"", "click \"Up Button\"");
        Assert.Contains("Change Screen", s.Get<Animator>("Menu UI").triggers);
        // Speed Up runs the credits animator at 5x, and the titles music replaces the background
        // track.
        s.Type("click \"Credits Button\"", "click \"Speed Up Button\"");
        Assert.Contains("Show", s.Get<Animator>("Subtitles").triggers);
        Assert.True(s.Get<AudioSource>("Audio/Titles Music").isPlaying);
        Assert.False(s.Get<AudioSource>("Audio/Default Background Music").isPlaying);
        Assert.Equal(5f, s.Get<Animator>("Subtitles").speed);
        // After returning to normal speed and waiting 60 s, the background music is playing again.
        s.Type("click \"Normal Speed Button\"", "wait 60");
        Assert.Equal(1f, s.Get<Animator>("Subtitles").speed);
        Assert.True(s.Get<AudioSource>("Audio/Default Background Music").isPlaying);

        // Each Add Runes click adds 100 (100 → 200).
        s.Type("click \"Add Runes Button\"");
        Assert.Equal("ВСЕГО: 200", s.Get<Text>("Rune Balance Text").text);
        // Each reset removes only its own keys; the rune balance survives both resets.
        s.Type("click \"Reset Ultimates Button\"");
        Assert.False(PlayerPrefs.HasKey("Ultimate 1 Is Bought"));
        Assert.True(PlayerPrefs.HasKey("Rune Balance"));
        s.Type("click \"Reset Upgrades Button\"");
        Assert.False(PlayerPrefs.HasKey("Player Sword Damage Level"));
        Assert.Equal(200, PlayerPrefs.GetInt("Rune Balance"));
        s.NoErrors();
    }

    [Fact]
    public void M7_FightButtonLoadsTheStartRoomKeepingTheMusic()
    {
        Session s = new Session();
        // The Audio object is taken before the scene change and must be the very same instance
        // after it.
        GameObject music = s.Find("Audio");
        s.Type("click \"Fight Button\"");
        Assert.Contains("Start Effect", s.Get<Animator>("Fight Button Rays").triggers);
        // The scene loads only when the LoadFirstScene animation event fires, not on the click
        // itself.
        s.Type("event \"Fight Button Rays\" LoadFirstScene");
        Assert.Equal("Start Room", Application.loadedLevelName);
        Assert.True(music != null);
        Assert.Same(music, s.Find("Audio"));
    }
}
