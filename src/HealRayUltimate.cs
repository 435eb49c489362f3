/*
 * Keeps its object on the player's position when enabled and every physics step; HealPlayer adds
 * one HP and refreshes the HP display.
 */
using UnityEngine;

public class HealRayUltimate : MonoBehaviour 
{
    Transform player;
    GameManager gameManager;

	void Awake ()
    {
        gameManager = FindObjectOfType<GameManager>();
        player = gameManager.player.transform;	
	}

    void OnEnable()
    {
        transform.position = player.position;
    }
	
	void FixedUpdate ()
    {
        transform.position = player.position;
	}

    public void HealPlayer()
    {
        gameManager.playerHP++;
        gameManager.inputManager.ChangePlayerHP();
    }
}
