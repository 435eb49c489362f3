/*
 * Menu button for one stat whose level is stored under statNameForPlayerPrefs and capped at the
 * length of upgradeLevelsImage. Start loads the level and draws its sprite and next cost.
 * ShowUpgradeInfoWindow fills the shared UpgradeInfoWindow, whose BuyUpgrade calls
 * SetNextUpgradeLevel to spend runes and raise the level. That method only changes the field and
 * plays the effect; the icon and the saved level update when ChangeIcon runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeStatButton : MonoBehaviour 
{
	public string statNameForPlayerPrefs;

	[Range(1, levelsCount)]
	public int curUpgradeLevel = 1;
	const int levelsCount = 4;
	public Sprite[] upgradeLevelsImage = new Sprite[levelsCount];
	/// <summary>
	/// upgradeLevelCost[level−1] is the price of going from that level to the next; at level 2,
	/// index 1 is both shown and charged.
	/// </summary>
	public int[] upgradeLevelCost = new int[levelsCount];
	public Sprite infoWindowImage;
	public string infoWindowDescription;
	public string infoWindowTitle;

	UpgradeInfoWindow upgradeInfoWindow;
	Image img;
	Text text;
	MenuUIController menuUIController;

	bool functionIsCalled;

	Animator anim;

	void Start ()
	{
		img = GetComponent < Image > ();
		text = transform.GetComponentInChildren < Text > ();

		menuUIController = FindObjectOfType ( typeof(MenuUIController) ) as MenuUIController;
		upgradeInfoWindow = FindObjectOfType < UpgradeInfoWindow > ();
		anim = GetComponent < Animator > ();

		// A missing key means level 1.
		curUpgradeLevel = PlayerPrefs.GetInt ( statNameForPlayerPrefs, 1 );
		UpdateUpgradeLevelDisplay ();
	}

	void UpdateUpgradeLevelDisplay ()
	{
		// Below the top level the sprite and next price are shown. At the top level the text reads
		// FULL and the Small Rune Icon child is hidden.
		if (curUpgradeLevel != upgradeLevelsImage.Length )
		{
			img.sprite = upgradeLevelsImage[curUpgradeLevel - 1];
			text.text = upgradeLevelCost[curUpgradeLevel - 1].ToString ();
		}
		else {
			img.sprite = upgradeLevelsImage [ curUpgradeLevel - 1 ];
			text.rectTransform.anchoredPosition = new Vector2( 13, -33 );
			text.rectTransform.sizeDelta = new Vector2 ( 70, 50 );
			text.text = "FULL";
			text.rectTransform.anchoredPosition = new Vector2( 0, -33 );
			transform.FindChild("Small Rune Icon").gameObject.SetActive (false);
		}
		// Writing the level here is what persists an upgrade.
		PlayerPrefs.SetInt ( statNameForPlayerPrefs, curUpgradeLevel );
	}

	public void SetNextUpgradeLevel ()
	{
		// The cost is checked at the old level and charged after the increment at index
		// curUpgradeLevel−2, which is the same entry. With cost[0]=50 and 120 runes, level 1
		// becomes level 2 and 70 runes remain.
		if ( curUpgradeLevel < upgradeLevelsImage.Length && PlayerPrefs.GetInt ("Rune Balance", 0) >= upgradeLevelCost [ curUpgradeLevel - 1 ] )
		{
			curUpgradeLevel ++;
			PlayerPrefs.SetInt ("Rune Balance", PlayerPrefs.GetInt ("Rune Balance", 0) - upgradeLevelCost [ curUpgradeLevel - 2 ] );
			menuUIController.UpdateRuneBalanceInfoText ();
			anim.SetTrigger ( "Upgrade Effect" );
		}
	}

	public void ChangeIcon ()
	{
		UpdateUpgradeLevelDisplay ();
	}

	public void ShowUpgradeInfoWindow()
	{
		// At the top level nothing is shown.
		if ( curUpgradeLevel < upgradeLevelsImage.Length ) 
		{
			upgradeInfoWindow.priceText.text = upgradeLevelCost [ curUpgradeLevel - 1 ].ToString ();
			upgradeInfoWindow.image.sprite = infoWindowImage;
			upgradeInfoWindow.descriptionText.text = infoWindowDescription;
			upgradeInfoWindow.titleText.text = infoWindowTitle;

			upgradeInfoWindow.runeIcon.gameObject.SetActive ( true );
			upgradeInfoWindow.priceText.gameObject.SetActive ( true );
			upgradeInfoWindow.priceTextForWord.gameObject.SetActive ( false );

			upgradeInfoWindow.UpdateInfoPassive ( this );
			// Red when the balance is below the next level's cost, green otherwise.
			if (PlayerPrefs.GetInt ( "Rune Balance", 0 ) < upgradeLevelCost [ curUpgradeLevel - 1 ] )
			{
				upgradeInfoWindow.buyButtonImage.color = new Color32 ( 168, 000, 000, 255 );
			}
			else 
			{
				upgradeInfoWindow.buyButtonImage.color = new Color32 ( 30, 148, 61, 255 );
			}
		}
	}
}
