/*
 * Debug controls: Space toggles Time.timeScale between 0 and 1, and public methods kill the
 * player, set HP to 10000, or add 10 to the stored Rune Balance.
 */
using UnityEngine;

public class CheatingManager : MonoBehaviour 
{
    public GameManager gameManager;

    InputManager inputManager;

    void Awake ()
    {
        inputManager = FindObjectOfType<InputManager>();
    }

	void Start ()
    {
	}

    void ValueTimeScaleChangeCheck()
    {
    }
	
    void Update ()
    {                
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (Time.timeScale > 0f)
            {
                Time.timeScale = 0f;
            }
            else
            {
                Time.timeScale = 1f;
            }
        }  
    }

    public void KillPlayer()
    {
        // Passing the current HP as damage brings HP to 0, and DamagePlayer then calls
        // PlayerDeath, unless its guards reject the damage.
        gameManager.DamagePlayer(gameManager.playerHP);
        inputManager = gameManager.inputManager;
    }

    public void MakePlayerGodlike()
    {
        gameManager.playerHP = 10000;
    }

    public void AddMoney()
    {
        PlayerPrefs.SetInt("Rune Balance", PlayerPrefs.GetInt("Rune Balance") + 10);
        // Refreshes the on-screen balance after the PlayerPrefs write.
        inputManager.UpdateRuneBalanceInfoText();
    }
}
