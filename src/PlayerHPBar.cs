/*
 * ChangeHP picks the heart sprite indexed by player HP clamped to 0..maxPlayerHP, so heartStates
 * needs maxPlayerHP+1 entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHPBar : MonoBehaviour 
{
	public Sprite[] heartStates;

	GameManager _gameManager;

	void Awake ()
	{
		_gameManager = FindObjectOfType ( typeof(GameManager) ) as GameManager;
	}

	public void ChangeHP ()
	{
		GetComponent < Image > ().sprite = heartStates [ Mathf.Clamp ( _gameManager.playerHP, 0, _gameManager.maxPlayerHP ) ];
	}
}
