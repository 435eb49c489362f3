/*
 * Fills four reward boxes with random rune amounts on Start, adds the picked box's amount to the
 * saved rune balance, and refreshes the balance display. The base amount is a fixed 30 in the main
 * menu and for ad rewards. Otherwise it grows with boss stages not yet rewarded, which GetRunes
 * marks as claimed in the Main Room. Start must run before any OpenBox method, because it fills
 * rewards and rewardBoxes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseRewardWindow : MonoBehaviour
{
    public bool isAdReward;

    private Animator anim;
    private BossController bossController;

    private GameObject frontTransparencyScreen;
    private SoundsManager soundManager;
    private InputManager inputManager;

    /// <summary>
    /// Index 0..3 matches the children Box 1..Box 4 and OpenBox1..OpenBox4.
    /// </summary>
    private Transform[] rewardBoxes = new Transform[4];

    private int[] rewards = new int[4];

    private void Start()
    {
        frontTransparencyScreen = transform.FindChild("Front Transparency Screen").gameObject;

        int baseReward = 0;
        if (Application.loadedLevelName == "Main Menu")
        {
            baseReward = 30;                                           // фиксированная награда
        }
        else
        {
            bossController = FindObjectOfType<BossController>();
            inputManager = FindObjectOfType<InputManager>();
            if (isAdReward)
            {
                baseReward = 30;                                       // фиксированная награда
            }
            else
            {
                // Example: numOfCurState 3 with 1 stage already rewarded gives 7 * 2 = 14. When
                // only the current stage is unclaimed (difference 1), the bonus makes it 7 + 10 =
                // 17.
                baseReward = 7 * (bossController.numOfCurState - bossController.countOfStagesWhichRewardReceived); // возрастающая награда
                if (bossController.numOfCurState - 1 == bossController.countOfStagesWhichRewardReceived)
                    baseReward += 10;
            }
        }

        anim = GetComponent<Animator>();
        for (int i = 0; i < 4; i++)
        {
            // The multiplier 1 + 0.1 * 5^(0.2 * r) runs from 1.1 at r = 0 to about 3.94 at r =
            // 10.5. With base 30 and r = 5 it is 1.5, so the box shows 45.
            float randomValue = Random.Range(0f, 10.5f); //from 0 to 10.5
            rewards[i] = (int)(baseReward *
                            (1 + 0.1f * Mathf.Pow(5f, 0.2f * randomValue)));
            rewardBoxes[i] = transform.FindChild("Box " + (i + 1));
            rewardBoxes[i].FindChild("Cost Text").GetComponent<Text>().text = rewards[i].ToString();
        }

        soundManager = FindObjectOfType<SoundsManager>();
    }

    // открытие первого
    public void OpenBox1()
    {
        SetAnimatorBoxesTriggers(0);

        // save data
        PlayerPrefs.SetInt("Rune Balance", PlayerPrefs.GetInt("Rune Balance") + rewards[0]);
        // GetRunes runs after the balance is saved, because it reads the stored value back for the
        // relive-cost check.
        GetRunes();
        // The force is 1500 per rune, capped at 60000, so 33 runes give 49500 and any reward of 40
        // or more pushes equally hard.
        GetComponent<Rigidbody2D>().AddForce(Vector2.down * Mathf.Clamp(1500 * rewards[0], 0, 60000));
        frontTransparencyScreen.SetActive(true);
    }
    // второго
    public void OpenBox2()
    {
        SetAnimatorBoxesTriggers(1);

        // save data
        PlayerPrefs.SetInt("Rune Balance", PlayerPrefs.GetInt("Rune Balance") + rewards[1]);
        GetRunes();
        GetComponent<Rigidbody2D>().AddForce(Vector2.down * Mathf.Clamp(1500 * rewards[1], 0, 60000));
        frontTransparencyScreen.SetActive(true);
    }
    // третьего
    public void OpenBox3()
    {
        SetAnimatorBoxesTriggers(2);

        // save data
        PlayerPrefs.SetInt("Rune Balance", PlayerPrefs.GetInt("Rune Balance") + rewards[2]);
        GetRunes();
        GetComponent<Rigidbody2D>().AddForce(Vector2.down * Mathf.Clamp(1500 * rewards[2], 0, 60000));
        frontTransparencyScreen.SetActive(true);
    }
    // четвертого
    public void OpenBox4()
    {
        SetAnimatorBoxesTriggers(3);

        // save data
        PlayerPrefs.SetInt("Rune Balance", PlayerPrefs.GetInt("Rune Balance") + rewards[3]);
        GetRunes();
        GetComponent<Rigidbody2D>().AddForce(Vector2.down * Mathf.Clamp(1500 * rewards[3], 0, 60000));
        frontTransparencyScreen.SetActive(true);
    }

    /// <summary>
    /// Plays sound 1, then refreshes the balance display for the current scene. In the Main Room it
    /// also marks all stages up to the current one as rewarded, so the next window's base counts
    /// only later stages.
    /// </summary>
    private void GetRunes()
    {
        // sound of coins
        soundManager.PlaySound(1);
        if (Application.loadedLevelName == "Main Room")
        {
            inputManager.UpdateRuneBalanceInfoText();

            bossController.countOfStagesWhichRewardReceived = bossController.numOfCurState;

            if (PlayerPrefs.GetInt("Rune Balance") >= bossController.curReliveCost)
            {
                inputManager.UIPlayerDeathElements.reliveButtonText.color = Color.white;
            }
            else
            {
                // не хватает
                inputManager.UIPlayerDeathElements.reliveButtonText.color = new Color32(255, 80, 80, 255);
            }
        }
        else
        {
            FindObjectOfType<MenuUIController>().UpdateRuneBalanceInfoText();
        }
    }

    public void CloseRewardWindow()
    {
        for (int i = 0; i < 4; i++)
        {
            rewardBoxes[i].GetComponent<Animator>().SetTrigger("Close");
        }
        anim.SetTrigger("End");
        soundManager.PlaySound(7);

        // Outside the Main Room, only the closing animations and sound 7 run.
        if (Application.loadedLevelName != "Main Room") return;
        // An ad reward that makes relive affordable swaps the ad button back to relive. A normal
        // reward that leaves relive unaffordable offers a rewarded video instead, but only when
        // one is ready.
        if (PlayerPrefs.GetInt("Rune Balance") >= bossController.curReliveCost)
        {
            if (isAdReward)
            {
                inputManager.SwapShowAdButtonToReliveButton();
            }
        }
        else
        {
            if (!isAdReward)
                if (AdManager.RewardedVideoIsReady())
                {
                    inputManager.SwapReliveButtonToShowAdButton();
                }
        }
    }

    /// <summary>
    /// The picked box gets Open and the other three get Open With Delay.
    /// </summary>
    private void SetAnimatorBoxesTriggers(int openedIdx)
    {
        for (int i = 0; i < 4; i++)
        {
            if (openedIdx == i)
                rewardBoxes[i].GetComponent<Animator>().SetTrigger("Open");
            else
                rewardBoxes[i].GetComponent<Animator>().SetTrigger("Open With Delay");
        }
    }
}
