/*
 * Represents one purchasable ultimate, keyed in PlayerPrefs by ultimateNumber. Start may mark it
 * bought, registers it with the shared UpgradeInfoWindow if it is the chosen one, and picks its
 * sprite. ShowUpgradeInfoWindow fills that window with a choose label or a price, then loops
 * preview frames until the window stops the coroutine. The window's BuyUpgrade calls
 * ChooseThisUltimate with the previously chosen icon so that icon can play Unchoose.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UltimateIcon : MonoBehaviour 
{
	public int ultimateNumber;
	public bool startEnabledUltimate;

	public Sprite boughtImage;
	public Sprite dontBoughtImage;

	/// <summary>
	/// Frames cycled every 0.15 s by UpgradeInfoWindowImageAnim, starting from element 0.
	/// </summary>
	public Sprite[] upgradeInfoWindowImage = new Sprite[4];
	public string upgradeInfoWindowDescription;
	public string upgradeInfoWindowTitle;

	public int cost;

	UpgradeInfoWindow upgradeInfoWindow;
	MenuUIController menuUIController;

	[HideInInspector] public Animator anim;

	public void Start ()
	{
		upgradeInfoWindow = FindObjectOfType < UpgradeInfoWindow > ();
		menuUIController = FindObjectOfType ( typeof(MenuUIController) ) as MenuUIController;
		anim = GetComponent < Animator > ();

		// A start-enabled ultimate is always stored as bought; it sets the choice only when none
		// is stored, and writes 1 rather than ultimateNumber.
		if ( startEnabledUltimate )
		{
			PlayerPrefs.SetInt ( "Ultimate " + ultimateNumber.ToString () + " Is Bought", 1 );
			if ( !PlayerPrefs.HasKey ( "Choosed Ultimate" ) )
			{
				PlayerPrefs.SetInt ( "Choosed Ultimate", 1 );
			}
		}
		// A missing choice reads as 1, so ultimate 1 counts as chosen by default.
		if ( PlayerPrefs.GetInt ( "Choosed Ultimate", 1 ) == ultimateNumber )
		{
			upgradeInfoWindow.choosedUltimate = this;
			anim.SetTrigger ( "Choose" );
		}
		if ( PlayerPrefs.GetInt ( "Ultimate " + ultimateNumber.ToString () + " Is Bought", 0 ) == 1 )
		{
			GetComponent < Image > ().sprite = boughtImage;
		}
		else
		{
			GetComponent < Image > ().sprite = dontBoughtImage;
		}
	}

	public void ShowUpgradeInfoWindow ()
	{
		if ( PlayerPrefs.GetInt ( "Ultimate " + ultimateNumber.ToString () + " Is Bought", 0 ) == 1 )
		{
			// An owned ultimate shows a word instead of a price: red when it is already chosen,
			// green when it can be selected.
			if ( PlayerPrefs.GetInt ( "Choosed Ultimate", 1 ) == ultimateNumber )
			{
				upgradeInfoWindow.priceTextForWord.text = "ВЫБРАНО";
				upgradeInfoWindow.buyButtonImage.color = new Color32 ( 168, 000, 000, 255 );
			}
			else 
			{
				upgradeInfoWindow.priceTextForWord.text = "ВЫБРАТЬ";
				upgradeInfoWindow.buyButtonImage.color = new Color32 ( 30, 148, 61, 255 );
				upgradeInfoWindow.priceTextForWord.color = Color.white;
			}

			upgradeInfoWindow.runeIcon.gameObject.SetActive ( false );
			upgradeInfoWindow.priceText.gameObject.SetActive ( false );
			upgradeInfoWindow.priceTextForWord.gameObject.SetActive ( true );
		}
		else
		{
			upgradeInfoWindow.priceText.text = cost.ToString ();
			upgradeInfoWindow.runeIcon.gameObject.SetActive ( true );
			// Red when the balance is below cost, green otherwise; e.g. 90 runes against a cost of
			// 100 gives red.
			if (PlayerPrefs.GetInt ( "Rune Balance", 0 ) < cost )
			{
				upgradeInfoWindow.buyButtonImage.color = new Color32 ( 168, 000, 000, 255 );
			}
			else 
			{
				upgradeInfoWindow.buyButtonImage.color = new Color32 ( 30, 148, 61, 255 );
			}
			upgradeInfoWindow.runeIcon.gameObject.SetActive ( true );
			upgradeInfoWindow.priceText.gameObject.SetActive ( true );
			upgradeInfoWindow.priceTextForWord.gameObject.SetActive ( false );
		}
		upgradeInfoWindow.image.sprite = upgradeInfoWindowImage [ 0 ];
		upgradeInfoWindow.descriptionText.text = upgradeInfoWindowDescription;
		upgradeInfoWindow.titleText.text = upgradeInfoWindowTitle;
		upgradeInfoWindow.UpdateInfoUltimate ( this );
		// Started by name so CloseInfoWindow can stop it with the same string.
		StartCoroutine ( "UpgradeInfoWindowImageAnim" );
	}

	public void ChooseThisUltimate ( UltimateIcon lastChoosedUlt )
	{
		// Choosing the ultimate that is already chosen does nothing.
		if (PlayerPrefs.GetInt ( "Choosed Ultimate", 1 ) != ultimateNumber)
		{
			// An owned ultimate is simply selected. An unowned one is bought first if the balance
			// covers its cost, e.g. 250 runes and cost 200 leaves 50. Otherwise the return leaves
			// everything unchanged.
			if ( PlayerPrefs.GetInt ( "Ultimate " + ultimateNumber.ToString () + " Is Bought", 0 ) == 1 )
			{
				anim.SetTrigger ( "Choose" );
			}
			else if ( PlayerPrefs.GetInt ( "Rune Balance", 0 ) >= cost )
			{
				anim.SetTrigger ( "Choose" );
				PlayerPrefs.SetInt ( "Rune Balance", PlayerPrefs.GetInt ( "Rune Balance", 0 ) - cost );
				PlayerPrefs.SetInt ( "Ultimate " + ultimateNumber.ToString () + " Is Bought", 1 );
				menuUIController.UpdateRuneBalanceInfoText ();
				GetComponent < Image > ().sprite = boughtImage;
			}
			else
			{
				return;
			}
			// The saved choice and the window's choosedUltimate change together, so the next
			// purchase passes this icon as the one to unchoose.
			PlayerPrefs.SetInt ( "Choosed Ultimate", ultimateNumber );

			upgradeInfoWindow.choosedUltimate = this;

			if (lastChoosedUlt != null)
			{
				lastChoosedUlt.UnchooseThisUltimate ();
			}
		}
	}

	public void UnchooseThisUltimate ()
	{
		anim.SetTrigger ( "Unchoose" );
	}

	IEnumerator UpgradeInfoWindowImageAnim ()
	{
		int i = 0;
		// Runs until stopped, wrapping to frame 0 after the last.
		while (true)
		{
			upgradeInfoWindow.image.sprite = upgradeInfoWindowImage [ i ];
			i ++;
			if ( i >= upgradeInfoWindowImage.Length )
			{
				i = 0;
			}
			yield return new WaitForSeconds ( 0.15f );
		}
	}
}
