/*
 * Runs the main menu. Awake keeps one persistent audio object, seeds default upgrade levels and a
 * starting rune balance in PlayerPrefs, and shows the balance. Start registers this object as the
 * rewarded-video listener, initializes ads and decides whether a banner and the first-run help
 * window should appear; Update counts down those timers. Buttons call the public methods to switch
 * screens, start a game, show ads, reset stored upgrades or grant runes, and a finished rewarded
 * video opens a reward window. The Rune Balance key is also read and written by UltimateIcon and
 * UpgradeStatButton, and the ultimate keys by UltimateIcon.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class MenuUIController : MonoBehaviour, IRewardedVideoAdListener 
{
	public GameObject rewardWindow;
	public RectTransform upgradesPage;
	public Text runeBalanceText;
	public Image scoreLine;
	public Animator fightButtonRays;
	public Animator subtitlesAnim;
	public GameObject audio;
	public AudioSource backgroundAudio;
	public AudioSource titlesAudio;
	public Animator startHelpWindow;
	public Button rewardButton;
	public GameObject giftNotification;

	/// <summary>
	/// Null when no GameInfoSaver exists in the scene; Start and StartGame check for that.
	/// </summary>
	GameInfoSaver gameInfoSaver;

	bool showAdInMenu;
	bool autoShowStartHelpWindow;

	bool openedUpperMenu = true;

	float adInMenuTimer;
	/// <summary>
	/// Seconds before the help window opens by itself on first launch.
	/// </summary>
	float startHelpWindowTimer = 1.2f;
	/// <summary>
	/// Seconds to wait before checking whether a rewarded video has loaded; Start sets it to 60.
	/// </summary>
	float rewardedVideoLoadTimer;

	void Awake ()
	{
		gameInfoSaver = FindObjectOfType ( typeof(GameInfoSaver) ) as GameInfoSaver;
		// Marks the audio object persistent, then destroys every Audio-tagged object except the
		// last one in the returned array, so only one remains.
		DontDestroyOnLoad ( audio );

		GameObject[] otherAudios = GameObject.FindGameObjectsWithTag("Audio");
		if(otherAudios.Length > 1)
		{
			for (int i = 0; i < otherAudios.Length - 1; i++) 
			{
				Destroy ( otherAudios[i] );
			}
		}

		UpdateRuneBalanceInfoText ();
		// If any one of the six level keys is missing, all six are set back to 1 together, so an
		// incomplete set is never mixed with older levels.
		if ( (PlayerPrefs.HasKey ( "Player Sword Damage Level" )==false) || (PlayerPrefs.HasKey ( "Player Magic Damage Level" )==false) || (PlayerPrefs.HasKey ( "Player Healths Level" )==false) || (PlayerPrefs.HasKey ( "Player Attack Speed Level" )==false) || (PlayerPrefs.HasKey ( "Player Move Speed Level" )==false) || (PlayerPrefs.HasKey ( "Player Dash Cooldown Level" )==false) )
		{
			PlayerPrefs.SetInt ( "Player Sword Damage Level", 1 );
			PlayerPrefs.SetInt ( "Player Magic Damage Level", 1 );
			PlayerPrefs.SetInt ( "Player Healths Level", 1 );
			PlayerPrefs.SetInt ( "Player Attack Speed Level", 1 );
			PlayerPrefs.SetInt ( "Player Move Speed Level", 1 );
			PlayerPrefs.SetInt ( "Player Dash Cooldown Level", 1 );
		}
		// One-time starter grant of 100 runes; the marker key stops it from repeating, and the
		// text is refreshed because the earlier call ran before the grant.
		if ( PlayerPrefs.HasKey ( "Start Rune Kit Is Got" ) == false )
		{
			PlayerPrefs.SetInt ( "Start Rune Kit Is Got", 1 );
			PlayerPrefs.SetInt ( "Rune Balance", 100 );
			UpdateRuneBalanceInfoText ();
		}
	}

	void Start ()
	{
		FillScoreBar ();
		Appodeal.setRewardedVideoCallbacks ( this );
		AdManager.InitializeAds ();
		rewardedVideoLoadTimer = 60f;

		// The counter counts menu openings, and Update sets it back to 0 after showing the banner.
		// Example: counter 0 gives no banner and becomes 1; the next opening sees 1, shows the
		// banner and resets. No banner is shown on the first menu opening or when gameInfoSaver is
		// missing.
		if ( gameInfoSaver != null && !gameInfoSaver.firstOpenMainMenu && PlayerPrefs.GetInt ( "Show Ad In Menu", 0 ) >= 1 )
		{
			showAdInMenu = true;
			adInMenuTimer = 1f;
		}
		PlayerPrefs.SetInt ( "Show Ad In Menu", PlayerPrefs.GetInt ( "Show Ad In Menu", 0 ) + 1 );

		// The flag is stored before the window is shown, so it auto-opens only once across
		// launches.
		if ( PlayerPrefs.GetInt ( "Start Help Window Is Showed", 0 ) == 0 )
		{
			PlayerPrefs.SetInt ( "Start Help Window Is Showed", 1 );
			autoShowStartHelpWindow = true;
		}
	}

	void Update ()
	{
		if ( showAdInMenu )
		{
			adInMenuTimer -= Time.deltaTime;
			if ( adInMenuTimer < 0 )
			{
				showAdInMenu = false;
				AdManager.ShowBanner ();
				PlayerPrefs.SetInt ( "Show Ad In Menu", 0 );
			}
		}

		// After the 60-second wait, the reward button gets Turn Off on every frame while no
		// rewarded video is loaded.
		if ( rewardedVideoLoadTimer > 0 )
		{
			rewardedVideoLoadTimer -= Time.deltaTime;
		}
		else
		{
			if ( Appodeal.isLoaded ( Appodeal.REWARDED_VIDEO ) == false )
			{
				rewardButton.animator.SetTrigger ( "Turn Off" );
			}
		}

		if ( autoShowStartHelpWindow )
		{
			if (startHelpWindowTimer > 0) 
			{
				startHelpWindowTimer -= Time.deltaTime;
			}
			else 
			{
				ShowStartHelpWindow ();
				autoShowStartHelpWindow = false;
			}
		}
	}

	void FillScoreBar ()
	{
		// The saved best score divided by 800000 gives the fill, e.g. 200000 fills a quarter of
		// the bar.
		scoreLine.fillAmount = PlayerPrefs.GetInt ( "Max Score", 0 ) / 800000.0f;
	}

	public void StartGame ()
	{
		fightButtonRays.SetTrigger ( "Start Effect" );
		if ( gameInfoSaver != null )
		{
			// Clearing this flag makes later menu openings eligible for the banner check in Start.
			gameInfoSaver.firstOpenMainMenu = false;
		}
	}

	public void GoToDownScreen ()
	{
		GetComponent < Animator > ().SetTrigger ( "Change Screen" );
		openedUpperMenu = false;
		// The button is enabled only if a rewarded video is ready at the moment this screen opens.
		rewardButton.interactable = AdManager.RewardedVideoIsReady ();
	}

	public void GoToUpScreen ()
	{
		GetComponent < Animator > ().SetTrigger ( "Change Screen" );
		openedUpperMenu = true;
	}
	
	public void ShowRewardedVideo () 
	{
		// The reward is granted by onRewardedVideoFinished, not here.
		AdManager.ShowRewardedVideo ();

	}

	public void GetReward ()
	{
		// Zero offsets stretch the new window to upgradesPage's anchors, and the scale is set back
		// to 1 after reparenting.
		RectTransform newRewardWindow = Instantiate < GameObject > ( rewardWindow ).GetComponent < RectTransform > ();
		newRewardWindow.SetParent ( upgradesPage );
		newRewardWindow.offsetMin = new Vector2 ( 0, 0 );
		newRewardWindow.offsetMax = new Vector2 ( 0, 0 );
		newRewardWindow.localScale = new Vector3 ( 1, 1, 1 );
	}

	public void UpdateRuneBalanceInfoText ()
	{
		// GetInt returns 0 when Rune Balance has never been set.
		runeBalanceText.text = "ВСЕГО: " + PlayerPrefs.GetInt ( "Rune Balance" ).ToString (); 
	}

	public void ResetStatsUpgrades ()
	{

		// With these keys gone, the next Awake reseeds all six levels at 1.
		PlayerPrefs.DeleteKey ( "Player Sword Damage Level" );
		PlayerPrefs.DeleteKey ( "Player Magic Damage Level" );
		PlayerPrefs.DeleteKey ( "Player Healths Level" );
		PlayerPrefs.DeleteKey ( "Player Attack Speed Level" );
		PlayerPrefs.DeleteKey ( "Player Move Speed Level" );
		PlayerPrefs.DeleteKey ( "Player Dash Cooldown Level" );
		PlayerPrefs.DeleteKey ( "New Player Game Number" );
	}

	public void ResetUltimates ()
	{
		// After this, ultimates count as unbought unless an icon has startEnabledUltimate, and the
		// choice reads as the default 1.
		PlayerPrefs.DeleteKey ( "Choosed Ultimate" );
		PlayerPrefs.DeleteKey ( "Ultimate 1 Is Bought" );
		PlayerPrefs.DeleteKey ( "Ultimate 2 Is Bought" );
		PlayerPrefs.DeleteKey ( "Ultimate 3 Is Bought" );
		PlayerPrefs.DeleteKey ( "Ultimate 4 Is Bought" );
		PlayerPrefs.DeleteKey ( "Ultimate 5 Is Bought" );
		PlayerPrefs.DeleteKey ( "Ultimate 6 Is Bought" );
	}

	public void ShowSubtitles ()
	{
		subtitlesAnim.SetTrigger ( "Show" );
		backgroundAudio.Stop ();
		// Background music is delayed by exactly the titles clip's length, so it starts as that
		// clip ends.
		backgroundAudio.PlayDelayed ( titlesAudio.clip.length );
		titlesAudio.Play ();
	}

	public void GetRunes ()
	{
		// Adds 100 runes; a missing balance counts as 0.
		PlayerPrefs.SetInt ( "Rune Balance", PlayerPrefs.GetInt ( "Rune Balance" ) + 100 );
		UpdateRuneBalanceInfoText ();
	}

	public void ShowStartHelpWindow ()
	{
		startHelpWindow.SetTrigger ( "Show" );
	}

	public void ShowGiftNotification ()
	{
		// The stored flag makes this show at most once.
		if ( PlayerPrefs.GetInt ( "Gift Notification Is Showed", 0 ) == 0)
		{
			giftNotification.SetActive ( true );
			PlayerPrefs.SetInt ( "Gift Notification Is Showed", 1 );
		}
	}

	public void HideGiftNotification ()
	{
		if (giftNotification.activeSelf == true)
		{
			giftNotification.SetActive ( false );
		}
	}



	// video ADs callback methods

	public void onRewardedVideoLoaded()
	{
	}
	
	public void onRewardedVideoFailedToLoad()
	{
		// A failed load turns the button off at once instead of waiting for the Update check.
		rewardButton.animator.SetTrigger ( "Turn Off" );
	}
	
	public void onRewardedVideoShown()
	{
	}
	
	public void onRewardedVideoClosed()
	{
	}
	
	/// <summary>
	/// Only finished videos open the reward window; amount and name are not used.
	/// </summary>
	public void onRewardedVideoFinished(int amount, string name)
	{
		GetReward ();
	}

}
