/*
 * Shared detail popup for stat upgrades and ultimates. Each Update method stores its caller, sets
 * passiveOrUltimate to the kind that is open, and plays Show. BuyUpgrade forwards to the stored
 * stat button or ultimate icon and then closes; closing an ultimate also stops its preview
 * coroutine.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeInfoWindow : MonoBehaviour 
{
	public bool passiveOrUltimate;

	public Image image;
	public Text priceText;
	public Text descriptionText;
	public Text titleText;
	public Image runeIcon;
	public Text priceTextForWord;
	public Image buyButtonImage;
	/// <summary>
	/// Set by UltimateIcon and passed to ChooseThisUltimate, so the previously chosen icon gets
	/// unchosen.
	/// </summary>
	public UltimateIcon choosedUltimate;
	
	Animator anim;

	UpgradeStatButton upgradeStatButtonController;
	UltimateIcon ultimateIconController;

	int curPassiveNumber;

	void Start ()
	{
		anim = GetComponent < Animator > ();
	}

	public void UpdateInfoPassive ( UpgradeStatButton statButton )
	{
		upgradeStatButtonController = statButton;
		anim.SetTrigger ( "Show" );
		passiveOrUltimate = true;
	}

	public void UpdateInfoUltimate ( UltimateIcon ultimateIcon )
	{
		ultimateIconController = ultimateIcon;
		anim.SetTrigger ( "Show" );
		passiveOrUltimate = false;
	}

	public void CloseInfoWindow ()
	{
		if ( passiveOrUltimate == false )
		{
			ultimateIconController.StopCoroutine ( "UpgradeInfoWindowImageAnim" );
		}
		anim.SetTrigger ( "Close" );
	}

	public void BuyUpgrade ()
	{
		if ( passiveOrUltimate )
		{
			upgradeStatButtonController.SetNextUpgradeLevel ();
		}
		else 
		{
			ultimateIconController.ChooseThisUltimate ( choosedUltimate );
		}
		CloseInfoWindow();
	}
}
