/*
 * Groups UI references into three serializable classes, so a component can hold each group as one
 * field set in the Unity inspector. The groups are in-game controls with their HUD sprites, button
 * wave animators with their start sprites, and the player-death screen elements. Array sizes are
 * only defaults, and serialized inspector values replace them.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class UIElementsList
{
    public Transform joystickAttack;
    public Transform joystickMove;

    public Button dash;
    /// <summary>
    /// Nine dash state sprites by default; skillStates, playerHBStates and stageTableNums get their
    /// default sizes the same way.
    /// </summary>
    public Sprite[] dashStates = new Sprite[9];

    public Button attackType;
    public Sprite spriteAttackTypeSword;
    public Sprite spriteAttackTypeMagic;
    public Sprite spriteAttackTypeNothing;

    public Button pause;
    public Sprite spritePauseDidntWork;

    public Button skill;
    public Sprite[] skillStates = new Sprite[6];
    public GameObject skillReadyEffect;
    public Sprite passiveSkillSprite;

    public Image playerHB;
    public Animator playerHBFistAnim;
    public Sprite playerHBFistStartSprite;
    public Sprite[] playerHBStates = new Sprite[8];

    public Image stageTableNumImage;
    public Sprite[] stageTableNums = new Sprite[8];
    public Text stageTableContinueText;
    public GameObject bossHPBar;

    public GameObject playerDialogTable;
    public GameObject bossDialogTable;

    public Button skipIntro;
    public Button help;
}

[System.Serializable]
public class UIButtonWavesList
{
    public Animator attackTypeWaveAnim;
    public Sprite attackTypeWaveStartSprite;

    public Animator dashWaveAnim;
    public Sprite dashWaveStartSprite;

    public Animator skillWaveAnim;
    public Sprite skillWaveStartSprite;

    public Animator reliveWaveAnim;
    public Sprite reliveWaveStartSprite;

    public Animator rewardWaveAnim;
    public Sprite rewardWaveStartSprite;
}

[System.Serializable]
public class UIPlayerDeathElementsList
{
    public RectTransform deathUIParent;
    public GameObject scoreBar;
    public Image scoreLine;
    public GameObject recordLabel;
    public Text stageText;
    public Text runeBalanceText;
    public Text scoreText;
    /// <summary>
    /// ChooseRewardWindow tints this text white or red, depending on whether the rune balance
    /// covers the relive cost.
    /// </summary>
    public Text reliveButtonText;
    public Animator reliveButtonAnim;
    public Animator showAdButtonAnim;
}
