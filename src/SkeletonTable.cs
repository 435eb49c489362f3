/*
 * Shows one random entry from three parallel arrays (topic, text, icon) on a table window. It can
 * enable or disable the move and attack joysticks, which are found as the first child of the
 * InputManager's joystick UI transforms.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class SkeletonTable : MonoBehaviour {

	public string[] topics;
	public string[] textes;
	public Sprite[] icons;
	int curInfoNum;

	public Text tableTopic;
	public Text tableText;
	public Image iconImage;

	public InputManager inputManager;
	Animator anim;
	Joystick moveJoystick;
	Joystick attackJoystick;

	void Start () {
		anim = GetComponent<Animator>();
		ResetWindow();
		moveJoystick = inputManager.UIElements.joystickMove.GetChild(0).GetComponent<Joystick>();
		attackJoystick = inputManager.UIElements.joystickAttack.GetChild(0).GetComponent<Joystick>();
	}

	public void ResetWindow () {
		// The index comes from topics.Length, so textes and icons must be at least as long.
		curInfoNum = Random.Range(0, topics.Length);
		UpdateTable();
	}

	public void ChangeInfo (){
		// Only triggers the close animation and re-enables the joysticks; it does not pick a new
		// entry.
		anim.SetTrigger("Close");
		TurnOnJoysticks();
	}

	public void UpdateTable (){
		tableText.text = textes[curInfoNum];
		tableTopic.text = topics[curInfoNum];
		iconImage.sprite = icons[curInfoNum];
	}

	public void TurnOffJoysticks (){
		attackJoystick.enabled = false;
		moveJoystick.enabled = false;
	}
	
	public void TurnOnJoysticks (){
		attackJoystick.enabled = true;
		moveJoystick.enabled = true;
	}

}
