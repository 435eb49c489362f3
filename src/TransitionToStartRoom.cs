using UnityEngine;

public class TransitionToStartRoom : MonoBehaviour {

	/// <summary>
	/// Loads the scene named "Main Menu", despite the method's name.
	/// </summary>
	public void LoadStartRoomScene () {
		Application.LoadLevel ("Main Menu");
	}
}
