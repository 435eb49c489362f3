/*
 * Switches to Main Menu only while the loaded scene is Main Room.
 */
using UnityEngine;

public class FinalLevelLoader : MonoBehaviour 
{
    public void FinalMainMenuLoad()
    {
        if (Application.loadedLevelName == "Main Room")
        {
            Application.LoadLevel("Main Menu");
        }
    }
}
