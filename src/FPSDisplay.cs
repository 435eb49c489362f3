/*
 * Shows a frames-per-second readout that is recomputed every frequency seconds and coloured green,
 * amber or red by threshold.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class FPSDisplay : MonoBehaviour
{
    public float frequency = 0.5f;  // The update frequency of the fps

    public int FramesPerSec { get; protected set; }
    public Text textDisplay;

    void Start()
    {
        StartCoroutine(FPS());
    }

    private IEnumerator FPS()
    {
        for (; ; )
        {
            // Capture frame-per-second
            int lastFrameCount = Time.frameCount;
            float lastTime = Time.realtimeSinceStartup;
            // WaitForSeconds follows Time.timeScale, so at timeScale 0 the readout stops updating;
            // the measured span uses unscaled real time.
            yield return new WaitForSeconds(frequency);
            float timeSpan = Time.realtimeSinceStartup - lastTime;
            int frameCount = Time.frameCount - lastFrameCount;

            // Display it
            FramesPerSec = Mathf.RoundToInt(frameCount / timeSpan);
            // Example: 30 frames in 0.5 s gives 60, which is at least 45 and shows green; 20
            // frames gives 40, which shows amber.
            int fps = FramesPerSec;

            if (fps >= 45)
            {
                textDisplay.color = Color.green;
            }
            else if(fps >= 30)
            {
                textDisplay.color = new Color32(255, 183, 0, 255);
            }    
            else
            {
                textDisplay.color = Color.red;
            }

            textDisplay.text = fps + " FPS";
        }
    }
}
