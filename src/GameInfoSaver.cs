/*
 * Keeps its object alive across scene loads, carrying the firstOpenMainMenu flag.
 */
using UnityEngine;

public class GameInfoSaver : MonoBehaviour 
{
    public bool firstOpenMainMenu = true;

    void Awake ()
    {
        DontDestroyOnLoad(gameObject);
    }
}
