/*
 * Drives the stage inform animator and the time scale. The first StopTime only hides the intro
 * title, and later calls pause the game. ContinueGame resumes and hides only after that first
 * call.
 */
using UnityEngine;

public class InformTitleManager : MonoBehaviour
{
    private Animator anim;
    private bool introDisplay = true; // флаг для первого отображения

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    public void StopTime()
    {
        if (!introDisplay)
            Time.timeScale = 0;
        else
        {
            // значит только для интро
            anim.SetTrigger("Hide Stage Inform");
        }
        introDisplay = false;
    }

    public void ContinueGame()
    {
        if (!introDisplay)
        {
            Time.timeScale = 1;
            anim.SetTrigger("Hide Stage Inform");
        }
    }

    public void ShowCountdown3()
    {
        anim.SetTrigger("Show Countdown 3");
    }
}
