/*
 * Builds the main menu scene as a tree of objects: camera, save holder, looping menu music, the
 * upper screen with its buttons, the upgrades page with six stat upgrades and six ultimates, the
 * subtitles and help windows, and a hidden gift notification. Each button is created with the
 * component and method its click should reach. The MenuUIController's references are filled only
 * at the end, once every object they point to exists. The stat tables line up by index: entry i of
 * StatNames, StatCosts and the local title list describes the same stat.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Each stat button gets one of these as its statNameForPlayerPrefs, with the same index as its
    /// title.
    /// </summary>
    static readonly string[] StatNames =
    {
        "Player Sword Damage Level", "Player Magic Damage Level", "Player Healths Level",
        "Player Attack Speed Level", "Player Move Speed Level", "Player Dash Cooldown Level"
    };

    /// <summary>
    /// Four entries per stat, as many as the level sprites made for each stat below; the Health
    /// row, index 2, reads 60, 120, 200 and then 0.
    /// </summary>
    static readonly int[][] StatCosts =
    {
        new[] { 40, 90, 160, 0 }, new[] { 40, 90, 160, 0 }, new[] { 60, 120, 200, 0 },
        new[] { 30, 70, 130, 0 }, new[] { 30, 70, 130, 0 }, new[] { 30, 70, 130, 0 }
    };

    /// <summary>
    /// Ultimate i takes entry i - 1, so ultimate 1, the only one enabled at start, costs 0 and
    /// ultimate 6 costs 400.
    /// </summary>
    static readonly int[] UltimateCosts = { 0, 150, 250, 200, 300, 400 };

    static void BuildMainMenu()
    {
        Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
        Add<GameInfoSaver>(Obj("Game Info Saver", null));
        Sounds();

        GameObject audio = Obj("Audio", null);
        audio.tag = "Audio";
        AudioSource background = Audio("Default Background Music", audio.transform, Clip("Menu Music", 120f));
        AudioSource titles = Audio("Titles Music", audio.transform, Clip("Titles Music", 60f));
        background.loop = true;
        // Only the menu music is started, and it loops; the titles music is built stopped.
        background.Play();

        Transform canvas = UI("Menu Canvas", null, typeof(Canvas)).transform;
        GameObject menu = UI("Menu UI", canvas, typeof(Animator));
        // The controller is added before any button, because the buttons below need it as their
        // target.
        MenuUIController controller = menu.AddComponent<MenuUIController>();

        Transform upper = UI("Upper Screen", menu.transform).transform;
        Btn("Fight Button", upper, controller, "StartGame");
        Animator rays = Anim("Fight Button Rays", upper, typeof(StartGameButton));
        Btn("Down Button", upper, controller, "GoToDownScreen");
        Btn("Credits Button", upper, controller, "ShowSubtitles");
        Btn("Help Button", upper, controller, "ShowStartHelpWindow");
        Image scoreLine = UI("Score Line", upper, typeof(Image)).GetComponent<Image>();

        RectTransform page = (RectTransform)UI("Upgrades Page", menu.transform).transform;
        Btn("Up Button", page, controller, "GoToUpScreen");
        Text balance = Label("Rune Balance Text", page);
        Button reward = Btn("Reward Button", page, controller, "ShowRewardedVideo", typeof(Animator));
        Btn("Add Runes Button", page, controller, "GetRunes");
        Btn("Reset Upgrades Button", page, controller, "ResetStatsUpgrades");
        Btn("Reset Ultimates Button", page, controller, "ResetUltimates");

        GameObject info = UI("Upgrade Info Window", page, typeof(Animator));
        UpgradeInfoWindow window = info.AddComponent<UpgradeInfoWindow>();
        window.image = UI("Image", info.transform, typeof(Image)).GetComponent<Image>();
        window.priceText = Label("Price Text", info.transform);
        window.descriptionText = Label("Description Text", info.transform);
        window.titleText = Label("Title Text", info.transform);
        window.runeIcon = UI("Rune Icon", info.transform, typeof(Image)).GetComponent<Image>();
        window.priceTextForWord = Label("Price Text For Word", info.transform);
        window.buyButtonImage = Btn("Buy Button", info.transform, window, "BuyUpgrade").image;
        Btn("Close Button", info.transform, window, "CloseInfoWindow");

        string[] statTitles = { "Sword", "Magic", "Health", "Attack Speed", "Move Speed", "Dash Cooldown" };
        for (int i = 0; i < 6; i++)
        {
            // Made with no target because the UpgradeStatButton that handles the click goes on
            // this button's own object; the listener is added once that component exists.
            Button statButton = Btn(statTitles[i] + " Upgrade", page, null, null, typeof(Animator));
            UpgradeStatButton stat = statButton.gameObject.AddComponent<UpgradeStatButton>();
            statButton.onClick.AddPersistentListener(stat, "ShowUpgradeInfoWindow");
            stat.statNameForPlayerPrefs = StatNames[i];
            stat.upgradeLevelsImage = Sprs(statTitles[i] + " Level", 4);
            stat.upgradeLevelCost = StatCosts[i];
            stat.infoWindowImage = Spr(statTitles[i] + " Info");
            stat.infoWindowTitle = statTitles[i];
            stat.infoWindowDescription = statTitles[i] + " upgrade";
            Label("Text", statButton.transform);
            UI("Small Rune Icon", statButton.transform, typeof(Image));
        }
        // Numbering starts at 1, so ultimate i reads UltimateCosts[i - 1].
        for (int i = 1; i <= 6; i++)
        {
            Button iconButton = Btn("Ultimate " + i, page, null, null, typeof(Animator));
            UltimateIcon icon = iconButton.gameObject.AddComponent<UltimateIcon>();
            iconButton.onClick.AddPersistentListener(icon, "ShowUpgradeInfoWindow");
            icon.ultimateNumber = i;
            // Ultimate 1 is the only one marked as enabled from the start.
            icon.startEnabledUltimate = i == 1;
            icon.cost = UltimateCosts[i - 1];
            icon.boughtImage = Spr("Ultimate " + i + " Bought");
            icon.dontBoughtImage = Spr("Ultimate " + i + " Locked");
            icon.upgradeInfoWindowImage = Sprs("Ultimate " + i + " Info", 4);
            icon.upgradeInfoWindowTitle = "Ultimate " + i;
            icon.upgradeInfoWindowDescription = "Ultimate " + i + " description";
        }

        Animator subtitles = Anim("Subtitles", menu.transform);
        GameObject subtitlesText = UI("Subtitles Text", subtitles.transform, typeof(Text));
        SubtitelsSpeedController speed = subtitlesText.AddComponent<SubtitelsSpeedController>();
        Btn("Speed Up Button", subtitles.transform, speed, "IncreaseSpeed");
        Btn("Normal Speed Button", subtitles.transform, speed, "ReturnDefaultSpeed");

        Animator help = Anim("Start Help Window", menu.transform);
        StartHelpWindow helpWindow = help.gameObject.AddComponent<StartHelpWindow>();
        helpWindow.textes = new[] { "Move with the left stick", "Attack with the right stick", "Upgrade your hero with runes" };
        helpWindow.tableText = Label("Table Text", help.transform);
        Btn("Next Button", help.transform, helpWindow, "ChangeInfo");

        GameObject gift = UI("Gift Notification", menu.transform, typeof(Image));
        Btn("Hide Button", gift.transform, controller, "HideGiftNotification");
        // Hidden after its Hide button is built, so the notification and the button start out of
        // sight.
        gift.SetActive(false);

        // These assignments need the finished objects, so they come last; the reward window is a
        // separate object from RewardWindowPrefab, not part of the menu tree.
        controller.rewardWindow = RewardWindowPrefab();
        controller.upgradesPage = page;
        controller.runeBalanceText = balance;
        controller.scoreLine = scoreLine;
        controller.fightButtonRays = rays;
        controller.subtitlesAnim = subtitles;
        controller.audio = audio;
        controller.backgroundAudio = background;
        controller.titlesAudio = titles;
        controller.startHelpWindow = help;
        controller.rewardButton = reward;
        controller.giftNotification = gift;
    }
}
