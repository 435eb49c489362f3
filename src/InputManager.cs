/*
 * Drives the in-game HUD and turns touch controls into game actions. Other scripts call its public
 * methods to refresh boss and player health, show damage and heal popups, open timed dialogue
 * bubbles and build the death screen, while UI buttons call the event methods. Update runs every
 * frame to push the chosen attack type into the player animator and to count down the dialogue
 * timers that the Show methods start. Dash cooldown and the death-screen score fill run as
 * coroutines. On death, relive spends the stored rune balance; when that is short, the screen
 * swaps to an ad button, and closing a rewarded video opens the reward window flagged as an ad
 * reward.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;
using System.Collections;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class InputManager : MonoBehaviour, IRewardedVideoAdListener
{
    public enum TypeAttack { Sword, Magic }

    /// <summary>
    /// Indices 0 to 3 colour player hits by how they compare with the reference damage, weakest to
    /// strongest; index 4 colours damage from any other source.
    /// </summary>
    public Color32[] damageDisplayColors = new Color32[5];
    public UIElementsList UIElements;
    public UIButtonWavesList UIButtonWaves;
    public UIPlayerDeathElementsList UIPlayerDeathElements;
    public TypeAttack playerTypeAttack;
    public bool playerIsDashing;
    public Transform rewardWindow;
    
    public string[] bossReplies;
    public string[] playerReplies;

    public Animator helpPointersForStartRoom;
    public StartRoomHelpStrokes helpStrokesController;

    [HideInInspector]
    public float playerDashCooldownTime;
    [HideInInspector]
    public int curUltimateButtonState;

    private GameManager _gameManager;

    private RectTransform _bossHPBarFrontImage;
    private Animator _bossHPBarAnim;
    private float _maxWidthOfBossHPBarFrontImage;
    private Text _bossHpText;
    
    private float _showPlayerDialogDuration;
    private float _showBossDialogDuration;
    private bool _showPlayerDialogTable;
    private bool _showBossDialogTable;

    private int playerHealthsUpgradeLevel;
    private PlayerUltimateSettings playerUltimateSettings;
    /// <summary>
    /// Static, so every InputManager shares it and the last one to run Awake sets it.
    /// </summary>
    private static PlayerController _playerController;


    void Awake()
    {
        _gameManager = FindObjectOfType<GameManager>();
        _playerController = FindObjectOfType<PlayerController>();

        // The bar's full width is captured once here; ChangeBossHP scales this value, so the
        // "Health Line" must start at full width in the scene.
        _bossHPBarFrontImage = UIElements.bossHPBar.transform.FindChild("Health Line").GetComponent<RectTransform>();
        _maxWidthOfBossHPBarFrontImage = _bossHPBarFrontImage.sizeDelta.x;
        _bossHpText = UIElements.bossHPBar.transform.FindChild("Text").GetComponent<Text>();
        _bossHPBarAnim = UIElements.bossHPBar.GetComponent<Animator>();

        playerUltimateSettings = FindObjectOfType<PlayerUltimateSettings>();

        // In the "Start Room" scene the attack-type button starts disabled and shows the empty
        // sprite.
        if (Application.loadedLevelName == "Start Room")
        {
            UIElements.attackType.interactable = false;
            UIElements.attackType.image.sprite = UIElements.spriteAttackTypeNothing;
        }

        playerHealthsUpgradeLevel = PlayerPrefs.GetInt("Player Healths Level", 1);
        // The sprite is picked by maximum HP, so playerHBStates needs at least maxPlayerHP + 1
        // entries.
        UIElements.playerHB.GetComponent<Image>().sprite = UIElements.playerHBStates[_gameManager.maxPlayerHP];
    }

    void Start()
    {
        // Registers this object as the listener that gets the rewarded-video callbacks below.
        Appodeal.setRewardedVideoCallbacks(this);
    }

    /// <summary>
    /// Steps the dash button through dashStates 0 to 8 and waits playerDashCooldownTime after each
    /// frame. The button turns interactable on the frame that shows sprite 8, after eight waits, so
    /// a value of 0.25 re-enables dash after 2 seconds. dashStates needs at least nine sprites.
    /// </summary>
    private IEnumerator PlayerDashCooldown()
    {
        for (int i = 0; i < 9; i++)
        {
            UIElements.dash.image.sprite = UIElements.dashStates[i];
            if (i == 8)
            {
                UIElements.dash.interactable = true;
                yield return null;
            }

            yield return new WaitForSeconds(playerDashCooldownTime);
        }
    }

    private void Update()
    {
        // Runs only while the player can attack and the animator uses the controller named
        // "Player". The bool is true for Sword and false for Magic.
        if (_playerController.canAttack && _playerController.animator.runtimeAnimatorController.name == "Player")
        {
            if (playerTypeAttack == TypeAttack.Magic)
                _playerController.animator.SetBool("Cur Type Attack", false);
            else
                _playerController.animator.SetBool("Cur Type Attack", true);
        }

        // The countdown starts from the duration set by ShowPlayerDialogTable. Clearing the flag
        // after hiding is what lets the next Show call open a bubble again.
        if (_showPlayerDialogTable)
        {
            _showPlayerDialogDuration -= Time.deltaTime;

            if (_showPlayerDialogDuration < 0)
            {
                HidePlayerDialogTable();
                _showPlayerDialogTable = false;
            }
        }

        if (_showBossDialogTable)
        {
            _showBossDialogDuration -= Time.deltaTime;

            if (_showBossDialogDuration < 0)
            {
                HideBossDialogTable();
                _showBossDialogTable = false;
            }
        }
    }


    /// <summary>
    /// Toggles between Sword and Magic, swapping the button sprite, tinting the wave grey or blue
    /// and playing a different sound for each, then pulses the wave.
    /// </summary>
    public void SwitchPlayerTypeAttack()
    {
        Image waveImage = UIButtonWaves.attackTypeWaveAnim.GetComponent<Image>();
        if (playerTypeAttack == TypeAttack.Magic)
        {
            playerTypeAttack = TypeAttack.Sword;
            UIElements.attackType.image.sprite = UIElements.spriteAttackTypeSword;
            waveImage.color = new Color32(210, 210, 210, 255);

            _gameManager.soundManager.PlaySound(5);
        }
        else
        {
            playerTypeAttack = TypeAttack.Magic;
            UIElements.attackType.image.sprite = UIElements.spriteAttackTypeMagic;
            waveImage.color = new Color32(57, 170, 238, 255);

            _gameManager.soundManager.PlaySound(4);
        }

        UIButtonWaves.attackTypeWaveAnim.SetTrigger("Impulse");
    }

    /// <summary>
    /// Enables the attack-type button component only while the player cannot attack; otherwise it
    /// does nothing.
    /// </summary>
    public void ActivatePlayerTypeAttack()
    {
        if (!_playerController.canAttack)
        {
            UIElements.attackType.enabled = true;
        }
    }

    /// <summary>
    /// Starts the cooldown, marks the player as dashing and locks the dash button until the
    /// cooldown coroutine unlocks it.
    /// </summary>
    public void StartPlayerDash()
    {
        StartCoroutine(PlayerDashCooldown());

        playerIsDashing = true;
        UIElements.dash.interactable = false;
        UIButtonWaves.dashWaveAnim.SetTrigger("Impulse");
    }

    public void StartPlayerSkill()
    {
        UIButtonWaves.skillWaveAnim.SetTrigger("Impulse");
        playerUltimateSettings.UseUltimate();
    }

    /// <summary>
    /// With a normal ultimate, only the last index of skillStates (the full charge) makes the
    /// button usable. With a passive ultimate, index 0 shows the first charge sprite, any other
    /// index shows passiveSkillSprite, and the button is never made interactable.
    /// </summary>
    public void SetSkillButtonState(int idxOfState, bool passiveUlt = false)
    {
        // Обычный ульт
        if (!passiveUlt)
        {
            UIElements.skill.image.sprite = UIElements.skillStates[idxOfState];

            if (idxOfState == UIElements.skillStates.Length - 1)
            {
                UIElements.skill.interactable = true;
            }
            else
            {
                if (UIElements.skill.interactable) UIElements.skill.interactable = false;
            }

            curUltimateButtonState = idxOfState;
        }

        // Пассивный ульт
        else
        {
            if (idxOfState == 0)
            {
                UIElements.skill.image.sprite = UIElements.skillStates[idxOfState];
            }
            else
            {
                UIElements.skill.image.sprite = UIElements.passiveSkillSprite;
            }

            UIElements.skill.interactable = false;
        }
    }

    public void ChangeBossHP()
    {
        // At zero or below, the text reads "dead" and the bar shrinks to zero width.
        if (_gameManager.bossHP <= 0)
        {
            _bossHpText.text = "dead";
            _bossHPBarFrontImage.sizeDelta = new Vector2(0, _bossHPBarFrontImage.sizeDelta.y);
        }
        else
        {
            if (_gameManager.bossHP * (_maxWidthOfBossHPBarFrontImage / _gameManager.bossHP) > 0)
            {
                // The group format with commas swapped for periods gives, in comma-grouping
                // cultures, 12345 → "12,345" → "12.345".
                _bossHpText.text = Mathf.Clamp(_gameManager.bossHP, 0, _gameManager.maxBossHP).ToString("##,#").Replace(',', '.');
                // Width scales with the HP fraction: with a full width of 400 and maxBossHP 1000,
                // bossHP 250 gives 250 × 0.4 = 100.
                _bossHPBarFrontImage.sizeDelta = new Vector2(_gameManager.bossHP * (_maxWidthOfBossHPBarFrontImage / _gameManager.maxBossHP), _bossHPBarFrontImage.sizeDelta.y);
            }
        }

        _bossHPBarAnim.SetTrigger("Changing HP");
    }

    public void ChangePlayerHP()
    {
        // playerHP picks the sprite, held within 0 to playerHBStates.Length − 1.
        UIElements.playerHB.GetComponent<Image>().sprite = UIElements.playerHBStates[Mathf.Clamp(_gameManager.playerHP, 0, UIElements.playerHBStates.Length - 1)];
    }

    /// <summary>
    /// Returns true if at least one active touch lies inside the rectangle, in screen pixel
    /// coordinates.
    /// </summary>
    private bool IsTouchContains(Rect area)
    {
        bool doesThisTouchContains = false;

        if (Input.touchCount > 0)
        {
            foreach (Touch touch in Input.touches)
            {
                if (area.Contains(new Vector2(touch.position.x, touch.position.y)))
                {
                    doesThisTouchContains = true;
                }
            }
        }

        return doesThisTouchContains;
    }

    public void StartPause()
    {
        _gameManager.Pause();
    }

    public void StartDeathMenu(int runesCount, int curStage, int curReliveCost)
    {
        // Started by name, so it can also be stopped by that name.
        StartCoroutine("FillScoreBar");
        UpdateRuneBalanceInfoText();

        UIPlayerDeathElements.stageText.text = "STAGE " + curStage;
        UIPlayerDeathElements.reliveButtonText.text = curReliveCost.ToString();

        // The relive cost turns red when the stored rune balance can't cover it.
        if (PlayerPrefs.GetInt("Rune Balance") >= curReliveCost)
        {
            UIPlayerDeathElements.reliveButtonText.color = Color.white;
        }
        else
        {
            UIPlayerDeathElements.reliveButtonText.color = new Color32(255, 80, 80, 255);
        }

        // Закрытие открытого UI окна награды при смерти, если таков имеется.
        try
        {
            // FindChild returns null when no reward window is open, so .gameObject throws and the
            // empty catch swallows it, leaving the screen as it is.
            Destroy(UIPlayerDeathElements.deathUIParent.FindChild("Choose Reward Window(Clone)").gameObject);
        }
        catch { }
    }

    private IEnumerator FillScoreBar()
    {
        // A score of 800000 fills the bar. Image.fillAmount is clamped to 0..1, so higher scores
        // show a full bar.
        double scoreBarFillingPercent = _gameManager.playerScore / 800000d;
        double curScoreFilling = 0;

        for (int i = 0; i < 50; i++)
        {
            // The last step writes the exact score and fill and plays the shine, so any rounding
            // in the steps before it is corrected.
            if (i == 49)
            {
                UIPlayerDeathElements.scoreText.text = _gameManager.playerScore.ToString();
                UIPlayerDeathElements.scoreLine.fillAmount = (float)scoreBarFillingPercent;
                UIPlayerDeathElements.scoreText.color = Color.white;
                UIPlayerDeathElements.scoreBar.GetComponent<Animator>().SetTrigger("Shine");

                yield return null;
            }
            else
            {
                // Adds one fiftieth of the score each step. scoreText must already hold an
                // integer when the coroutine starts, or int.Parse throws.
                UIPlayerDeathElements.scoreText.text = ((int)((int.Parse(UIPlayerDeathElements.scoreText.text)) + (_gameManager.playerScore / 50f))).ToString();
                // Each step adds a fiftieth of the final fill; a score of 400000 gives a target of
                // 0.5 and 0.01 per step.
                curScoreFilling += (scoreBarFillingPercent / 50);
                UIPlayerDeathElements.scoreLine.fillAmount = (float)curScoreFilling;
            }

            // Paced by physics steps, so at the default 0.02 s fixed timestep the fifty steps take
            // about one second.
            yield return new WaitForFixedUpdate();
        }
    }

    public void ShowDamageDisplayText(int damage, GameObject poolGO, int sourceOfDamage)
    {
        Text displayText = poolGO.GetComponent<Text>();
        displayText.text = "- " + damage;

        int referenceDamage = 0;

        // Source 0 measures against swordDamage and source 1 against magicDamage; any other source
        // gets colour 4.
        if (sourceOfDamage == 0 || sourceOfDamage == 1)
        {
            if (sourceOfDamage == 0)
            {
                referenceDamage = _gameManager.playerController.swordDamage;
            }
            else if (sourceOfDamage == 1)
            {
                referenceDamage = _gameManager.playerController.magicDamage;
            }

            // With a reference of 100: 70 gives colour 0, 90 gives colour 1, 110 gives colour 2,
            // and 125 or more gives colour 3 with a "!" added.
            if (damage < referenceDamage * 0.75f)
            {
                displayText.color = damageDisplayColors[0];
            }
            else if (damage < referenceDamage * 1f)
            {
                displayText.color = damageDisplayColors[1];
            }
            else if (damage < referenceDamage * 1.25f)
            {
                displayText.color = damageDisplayColors[2];
            }
            else
            {
                displayText.color = damageDisplayColors[3];
                displayText.text += "!";
            }
        }
        else
        {
            displayText.color = damageDisplayColors[4];
        }

        RectTransform displayTransform = poolGO.GetComponent<RectTransform>();
        // Pooled popups get their start position and scale reset before reactivation, because
        // earlier use may have moved or scaled them.
        displayTransform.anchoredPosition = new Vector2(-16, 200);
        displayTransform.localScale = new Vector3(1, 1, 1);

        poolGO.SetActive(true);
    }

    public void ShowHealDisplayText(int heal, GameObject poolGO)
    {
        Text displayText = poolGO.GetComponent<Text>();
        displayText.text = "+ " + heal;

        // The popup starts fully transparent white.
        displayText.color = new Color32(255, 255, 255, 000);

        RectTransform displayTransform = poolGO.GetComponent<RectTransform>();
        displayTransform.anchoredPosition = new Vector2(-16, 200);
        displayTransform.localScale = new Vector3(1, 1, 1);

        poolGO.SetActive(true);
    }

    public void ShowPlayerDialogTable(string text, float duration)
    {
        // Calls made while a player bubble is showing are ignored: the text is not replaced and
        // the timer is not restarted.
        if (!_showPlayerDialogTable)
        {
            UIElements.playerDialogTable.GetComponent<Animator>().SetTrigger("Show");
            UIElements.playerDialogTable.transform.FindChild("Text").GetComponent<Text>().text = text;
            _showPlayerDialogDuration = duration;
            _showPlayerDialogTable = true;
        }
    }

    public void ShowPlayerDialogTable(float duration)
    {
        if (!_showPlayerDialogTable)
        {
            UIElements.playerDialogTable.GetComponent<Animator>().SetTrigger("Show");
            // Random.Range with ints excludes the upper bound, so any reply can be picked;
            // playerReplies must not be empty.
            UIElements.playerDialogTable.transform.FindChild("Text").GetComponent<Text>().text = playerReplies[Random.Range(0, playerReplies.Length)];
            _showPlayerDialogDuration = duration;
            _showPlayerDialogTable = true;
        }
    }

    public void ShowBossDialogTable(string text, float duration)
    {
        if (!_showBossDialogTable)
        {
            UIElements.bossDialogTable.GetComponent<Animator>().SetTrigger("Show");
            UIElements.bossDialogTable.transform.FindChild("Text").GetComponent<Text>().text = text;
            _showBossDialogDuration = duration;
            _showBossDialogTable = true;
        }
    }

    public void ShowBossDialogTable(float duration)
    {
        if (!_showBossDialogTable)
        {
            UIElements.bossDialogTable.GetComponent<Animator>().SetTrigger("Show");
            // bossReplies must not be empty, or indexing fails.
            UIElements.bossDialogTable.transform.FindChild("Text").GetComponent<Text>().text = bossReplies[Random.Range(0, bossReplies.Length)];
            _showBossDialogDuration = duration;
            _showBossDialogTable = true;
        }
    }

    /// <summary>
    /// Only plays the hide animation; Update resets the visibility flag, so calling this directly
    /// does not let a new bubble open before the timer runs out.
    /// </summary>
    public void HidePlayerDialogTable()
    {
        UIElements.playerDialogTable.GetComponent<Animator>().SetTrigger("Hide");
    }

    public void HideBossDialogTable()
    {
        UIElements.bossDialogTable.GetComponent<Animator>().SetTrigger("Hide");
    }


    public Vector3 GetMoveAxis()
    {
        return new Vector3(CrossPlatformInputManager.GetAxis("MoveX"), CrossPlatformInputManager.GetAxis("MoveY"), 0);
    }

    public Vector3 GetAttackAxis()
    {
        return new Vector3(CrossPlatformInputManager.GetAxis("AttackX"), CrossPlatformInputManager.GetAxis("AttackY"), 0);
    }

    /// <summary>
    /// Takes the point one unit along the camera ray and flattens it to z = 0; with an orthographic
    /// camera, x and y are the mouse's world position.
    /// </summary>
    public Vector3 GetMouseWorldCoords()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        Vector3 hit = ray.GetPoint(1);
        hit.z = 0;
        return hit;
    }


    // UI Events
    public void PlayerReliveButtonEvent()
    {
        // When the balance is short nothing happens; otherwise the cost is deducted and saved
        // before the relive is triggered.
        if (PlayerPrefs.GetInt("Rune Balance") >= _gameManager.boss.curReliveCost)
        {
            PlayerPrefs.SetInt("Rune Balance", PlayerPrefs.GetInt("Rune Balance") - _gameManager.boss.curReliveCost);

            UpdateRuneBalanceInfoText();
            UIButtonWaves.reliveWaveAnim.SetTrigger("Impulse For Big Buttons");

            _gameManager.PlayerRelive();
        }
    }

    public void ShowRewardWindow(bool isAdReward = false)
    {
        // An ad reward always opens the window and flags it. Otherwise the window opens only if
        // some stages have not yet paid a reward, and if none are owed and runes can't cover a
        // relive, the relive button is swapped for the ad button.
        if (isAdReward)
        {
            RectTransform instantiateWindow = Instantiate(rewardWindow).GetComponent<RectTransform>();
            instantiateWindow.SetParent(UIPlayerDeathElements.deathUIParent);
            // Zero offsets put the window's edges on its anchors, so it fills the death UI if the
            // prefab uses stretch anchors.
            instantiateWindow.offsetMin = new Vector2(0, 0);
            instantiateWindow.offsetMax = new Vector2(0, 0);
            instantiateWindow.localScale = new Vector3(1, 1, 1);
            instantiateWindow.transform.GetChild(0).GetComponent<ChooseRewardWindow>().isAdReward = true;
        }
        else
        {
            if (_gameManager.boss.numOfCurState - _gameManager.boss.countOfStagesWhichRewardReceived != 0)
            {
                RectTransform instantiateWindow = Instantiate(rewardWindow).GetComponent<RectTransform>();
                instantiateWindow.SetParent(UIPlayerDeathElements.deathUIParent);
                instantiateWindow.offsetMin = new Vector2(0, 0);
                instantiateWindow.offsetMax = new Vector2(0, 0);
                instantiateWindow.localScale = new Vector3(1, 1, 1);
            }
            else if (PlayerPrefs.GetInt("Rune Balance") < _gameManager.boss.curReliveCost)
            {
                SwapReliveButtonToShowAdButton();
            }
        }                
    }    

    public void ShowRewardedVideo()
    {
        // The call is skipped when no video is ready, so pressing the button then has no effect.
        if (AdManager.RewardedVideoIsReady())
        {
            AdManager.ShowRewardedVideo();
        }
    }

    public void SwapReliveButtonToShowAdButton()
    {
        UIPlayerDeathElements.reliveButtonAnim.SetTrigger("Turn Off");
        UIPlayerDeathElements.showAdButtonAnim.SetTrigger("Turn On");
    }

    public void SwapShowAdButtonToReliveButton()
    {
        UIPlayerDeathElements.reliveButtonAnim.SetTrigger("Turn On");
        UIPlayerDeathElements.showAdButtonAnim.SetTrigger("Turn Off");
    }

    public void UpdateRuneBalanceInfoText()
    {
        UIPlayerDeathElements.runeBalanceText.text = PlayerPrefs.GetInt("Rune Balance").ToString();
    }

    public void ShowHelpPointers()
    {
        // Toggling the object off and on resets its animator before the Show trigger. The help
        // button stays locked until HideHelpPointers.
        helpPointersForStartRoom.gameObject.SetActive(false);
        helpPointersForStartRoom.gameObject.SetActive(true);
        helpPointersForStartRoom.SetTrigger("Show");
        UIElements.help.interactable = false;
    }

    public void HideHelpPointers()
    {
        helpPointersForStartRoom.SetTrigger("Hide");
        UIElements.help.interactable = true;
        helpStrokesController.TurnOnChestStroke();
    }

    public void ResetJoysticksPositionAndImage()
    {
        UIElements.joystickAttack.GetChild(0).GetComponent<Joystick>().ResetPositionAndImage();
        UIElements.joystickMove.GetChild(0).GetComponent<Joystick>().ResetPositionAndImage();
    }

    /// <summary>
    /// Sets all four buttons at once, so passing true unlocks dash even mid-cooldown; the skill
    /// button only when it is charged.
    /// </summary>
    public void SetGameplayButtonInteractable(bool b)
    {
        UIElements.pause.interactable = b;
        UIElements.dash.interactable = b;
        UIElements.attackType.interactable = b;
        UIElements.skill.interactable = b && curUltimateButtonState == UIElements.skillStates.Length - 1;
    }

    public void SetStageTableNum(int stageNum)
    {
        // Stage numbers start at 1: stage 1 uses sprite 0.
        UIElements.stageTableNumImage.sprite = UIElements.stageTableNums[stageNum - 1];
    }

    public void LoadLevel(int idx)
    {
        // Loads by build index.
        Application.LoadLevel(idx);
    }


    // Реклама
    public void onRewardedVideoLoaded()
    {

    }

    public void onRewardedVideoFailedToLoad()
    {
        // A failed load disables the ad button, and none of the callbacks shown here enables it
        // again.
        UIPlayerDeathElements.showAdButtonAnim.GetComponent<Button>().interactable = false;
    }

    public void onRewardedVideoShown()
    {

    }

    public void onRewardedVideoFinished(int amount, string name)
    {
        // Runs only for a video watched to its end, and opens the ad-flagged reward window.
        ShowRewardWindow(true);
    }

    public void onRewardedVideoClosed()
    {

    }
}
