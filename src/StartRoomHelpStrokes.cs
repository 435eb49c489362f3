/*
 * Sequences the start-room hint highlights. The chest hint comes first. Closing it shows the dummy
 * and skeleton hints, and the door hint appears once both of those are off. Nothing is shown until
 * TurnOnChestStroke sets strokesDisplay, and the dummy hint is skipped after the boss is dead.
 */
using UnityEngine;

public class StartRoomHelpStrokes : MonoBehaviour {

	public Animator chestStroke;
	public Animator doorStroke;
	public Animator skeletonStroke;
	public Animator dummyStroke;
	bool dummyStrokeIsOff;
	bool skeletonStrokeIsOff;
	bool chestStrokeWasOn;
	bool strokesDisplay;
	public GameManager gameManager;

	public void TurnOnChestStroke () {
		strokesDisplay = true;
		if (!chestStrokeWasOn)
			this.chestStroke.gameObject.SetActive(true);
		else{
			TurnOnDummyStroke();
			TurnOnSkeletonStroke();
		}
	}
	
	public void TurnOnDoorStroke () {
		if (strokesDisplay)
			this.doorStroke.gameObject.SetActive(true);
	}
	
	public void TurnOnSkeletonStroke () {
		if (strokesDisplay)
			this.skeletonStroke.gameObject.SetActive(true);
	}

	public void TurnOnDummyStroke () {
		if (strokesDisplay && !gameManager.bossDead)
			this.dummyStroke.gameObject.SetActive(true);
	}

	public void TurnOffChestStroke () {
		chestStroke.SetTrigger ("End");
		chestStrokeWasOn = true;
		TurnOnDummyStroke();
		TurnOnSkeletonStroke();
	}
	
	public void TurnOffDoorStroke () {
		doorStroke.SetTrigger ("End");
	}
	
	public void TurnOffSkeletonStroke () {
		skeletonStroke.SetTrigger ("End");
		// Hints closed before the chest hint do not count toward opening the door.
		if (chestStrokeWasOn)
			skeletonStrokeIsOff = true;
		if (dummyStrokeIsOff)
			TurnOnDoorStroke();
	}

	public void TurnOffDummyStroke () {
		dummyStroke.SetTrigger ("End");
		if (chestStrokeWasOn)
			dummyStrokeIsOff = true;
		if (skeletonStrokeIsOff)
			TurnOnDoorStroke();
	}

}
