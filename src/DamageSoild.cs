/*
 * Deals one point of player damage each time a Player-tagged collider enters this trigger.
 */
using UnityEngine;

public class DamageSoild : MonoBehaviour 
{
	private GameManager _gameManager;

	void Start ()
	{
		_gameManager = FindObjectOfType<GameManager> ();
	}

	void OnTriggerEnter2D(Collider2D col2D)
	{
		if (col2D.tag == "Player")
		{
			_gameManager.DamagePlayer (1);
		}
	}

}
