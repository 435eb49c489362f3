/*
 * Pages through help texts. ChangeInfo advances the page and animates a page change, or closes the
 * window after the last text; UpdateTable shows the current text.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartHelpWindow : MonoBehaviour 
{
	public string[] textes;
	public Text tableText;

	Animator anim;

	int curInfoNum;

	void Start ()
	{
		anim = GetComponent < Animator > ();
		UpdateTable ();
	}

	public void ResetWindow ()
	{
		curInfoNum = 0;
		UpdateTable ();
		if ( Application.loadedLevelName == "Main Menu" )
		{
			FindObjectOfType <MenuUIController> ().ShowGiftNotification ();
		}
	}

	public void ChangeInfo ()
	{
		curInfoNum ++;
		if ( curInfoNum < textes.Length )
		{
			anim.SetTrigger ( "ChangeInfo" );
		}
		else
		{
			anim.SetTrigger ( "Close" );
		}
	}

	public void UpdateTable (){
		// Needs curInfoNum below textes.Length; ResetWindow restores 0.
		tableText.text = textes [ curInfoNum ];
	}
}
