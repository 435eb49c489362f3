/*
 * LoadFirstScene switches to the scene named Start Room.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartGameButton : MonoBehaviour {

	public void LoadFirstScene ()
	{
		Application.LoadLevel ( "Start Room" );
	}
}
