/*
 * Pauses or restores game time through Time.timeScale, for example from UI buttons.
 */
using UnityEngine;

public class TimeControl : MonoBehaviour {

	public void StopTime () {
		Time.timeScale = 0;
	}

	public void SetNormalTimeSpeed (){
		Time.timeScale = 1;
	}
}
