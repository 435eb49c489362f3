/*
 * Moves and zooms the main camera. By default it keeps the midpoint between player and boss in
 * view and widens the orthographic size as they separate. Four public flags switch this following
 * off for death, pause, cinematic and final shots. Each Enable method stores per-step size and
 * position deltas in shared fields and starts a coroutine that applies one delta per physics step.
 * The death and pause switch-off coroutines add those same deltas back and clear their flag on the
 * last step, so they rely on the values left by the matching Enable call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CameraFollow : MonoBehaviour
{
    // field for the camera when player is dead
    public bool deathCameraMode;
    /// <summary>
    /// While any of the four mode flags is set, Update stops following and the mode coroutines own
    /// the camera position and size.
    /// </summary>
    public bool pauseCameraMode;
    public bool cinematicCameraMode;
    public bool finalCameraMode;
    /// <summary>
    /// Number of fixed steps a transition takes; each per-step delta is the total change divided by
    /// the matching count.
    /// </summary>
    public int stepsCountDeath;
    public int stepsCountPause;
    public int stepsCountCinematic;
    public int stepsCountFinal;
    public Vector2 cinematicCameraPosition;
    public Vector2 finalCameraPosition;
    /// <summary>
    /// Target orthographic size shared by the death and pause zoom-ins.
    /// </summary>
    public float deathEndPauseCameraSize;
    public InformTitleManager informTitleManager;

    private Transform playerTransform;
    private Transform bossTransform;
    private Vector3 newCamPos;
    /// <summary>
    /// Per-step deltas written by whichever Enable method ran last and read by the running
    /// coroutine; a later Enable call overwrites them.
    /// </summary>
    private float camSize, camYOffset, camSizeDiff, camYOffsetDiff, camXOffsetDiff,
        camSizeChangeSpeed, camYOffsetChangeSpeed, camXOffsetChangeSpeed;

    public float yOffset = 1f;
    public float minSize = 4.5f;
    public float maxSize = 8f;

    void Start()
    {
        playerTransform = FindObjectOfType<PlayerController>().transform;
        bossTransform = FindObjectOfType<BossController>().transform;
    }

    void Update()
    {
        if (!deathCameraMode && !pauseCameraMode && !cinematicCameraMode && !finalCameraMode)
        {
            newCamPos = (playerTransform.position + bossTransform.position) / 2.0f;
            // Eases toward the midpoint raised by yOffset, covering a share of the gap each frame
            // equal to deltaTime * 5.
            transform.position = Vector3.Lerp(transform.position, new Vector3(newCamPos.x, newCamPos.y + yOffset, transform.position.z), Time.deltaTime * 5f);
            // Target size grows linearly with distance, e.g. min 4.5, max 8 and distance 7 give
            // 4.5 + 3.5 * 7 / 14 = 6.25; distances of 14 or more clamp to 8.
            Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, Mathf.Clamp(minSize + (maxSize - minSize) * (playerTransform.position - bossTransform.position).magnitude / 14.0f, minSize, maxSize), Time.deltaTime * 2f);
        }
    }

    // set camera values on the player death
    public void EnableDeathCameraMode()
    {
        deathCameraMode = true;

        // time normalized values
        camSize = Camera.main.orthographicSize;
        camSizeDiff = camSize - deathEndPauseCameraSize;
        camSizeChangeSpeed = camSizeDiff / stepsCountDeath;

        camYOffset = transform.position.y;
        // The vertical target is 0.9 below the player.
        camYOffsetDiff = camYOffset - (playerTransform.position.y - 0.9f);
        camYOffsetChangeSpeed = camYOffsetDiff / stepsCountDeath;

        // The camera only moves horizontally by the amount past 2.5 units, e.g. camera x 5 and
        // player x 1 give a diff of 4, shift 1.5, ending 2.5 right of the player.
        float maxXOffset = 2.5f;
        float xdiff = transform.position.x - playerTransform.position.x;
        if (Mathf.Abs(xdiff) > maxXOffset) 
        {
            if (xdiff > 0)
                camXOffsetDiff = xdiff - maxXOffset;
            else
                camXOffsetDiff = xdiff + maxXOffset;
        }
        else
        {
            camXOffsetDiff = 0;
        }
        camXOffsetChangeSpeed = camXOffsetDiff / stepsCountDeath;

        StartCoroutine("StartDeathCameraMode");
    }

    public void SwitchOffDeathCameraMode()
    {
        StartCoroutine("EndDeathCameraMode");
    }

    IEnumerator StartDeathCameraMode()
    {
        for (int i = 0; i < stepsCountDeath; i++)
        {
            // Subtracting the deltas each fixed step reaches the targets after stepsCountDeath
            // steps.
            Camera.main.orthographicSize -= camSizeChangeSpeed;
            transform.position = new Vector3(transform.position.x - camXOffsetChangeSpeed,
                                             transform.position.y - camYOffsetChangeSpeed,
                                             transform.position.z);
            yield return new WaitForFixedUpdate();
        }
    }

    IEnumerator EndDeathCameraMode()
    {
        for (int i = 0; i < stepsCountDeath; i++)
        {
            Camera.main.orthographicSize += camSizeChangeSpeed;
            transform.position = new Vector3(transform.position.x + camXOffsetChangeSpeed,
                                             transform.position.y + camYOffsetChangeSpeed,
                                             transform.position.z);

            // The flag clears on the final step only, so Update cannot start following while the
            // zoom-out is still running.
            if (i == stepsCountDeath - 1)
            {
                deathCameraMode = false;
            }

            yield return new WaitForFixedUpdate();
        }
    }

    public void EnablePauseCameraMode()
    {
        pauseCameraMode = true;

        // time normalized values
        camSize = Camera.main.orthographicSize;
        camSizeDiff = camSize - deathEndPauseCameraSize;
        camSizeChangeSpeed = camSizeDiff / stepsCountPause;

        camYOffset = transform.position.y;
        camYOffsetDiff = camYOffset - (playerTransform.position.y - 0.9f);
        camYOffsetChangeSpeed = camYOffsetDiff / stepsCountPause;

        float maxXOffset = 2.5f;
        float xdiff = transform.position.x - playerTransform.position.x;
        if (Mathf.Abs(xdiff) > maxXOffset)
        {
            if (xdiff > 0)
                camXOffsetDiff = xdiff - maxXOffset;
            else
                camXOffsetDiff = xdiff + maxXOffset;
        }
        else
        {
            camXOffsetDiff = 0;
        }
        camXOffsetChangeSpeed = camXOffsetDiff / stepsCountPause;


        StartCoroutine("StartPauseCameraMode");
    }

    public void SwitchOffPauseCameraMode()
    {
        StartCoroutine("EndPauseCameraMode");
    }

    IEnumerator StartPauseCameraMode()
    {
        for (int i = 0; i < stepsCountPause; i++)
        {
            Camera.main.orthographicSize -= camSizeChangeSpeed;
            transform.position = new Vector3(transform.position.x - camXOffsetChangeSpeed,
                                             transform.position.y - camYOffsetChangeSpeed,
                                             transform.position.z);
            yield return new WaitForFixedUpdate();
        }
    }

    IEnumerator EndPauseCameraMode()
    {
        for (int i = 0; i < stepsCountPause; i++)
        {
            Camera.main.orthographicSize += camSizeChangeSpeed;
            transform.position = new Vector3(transform.position.x + camXOffsetChangeSpeed,
                                             transform.position.y + camYOffsetChangeSpeed,
                                             transform.position.z);

            if (i == stepsCountPause - 1)
            {
                pauseCameraMode = false;
                // Returns the player sprite to the Characters Front layer when the pause zoom-out
                // finishes.
                playerTransform.GetComponent<SpriteRenderer>().sortingLayerName = "Characters Front";
            }

            yield return new WaitForFixedUpdate();
        }
    }

    public void EnableCinematicCameraMode()
    {
        cinematicCameraMode = true;

        // time normalized values
        camSize = Camera.main.orthographicSize;
        // Cinematic mode zooms out to size 9, so the delta is added rather than subtracted.
        camSizeDiff = 9f - camSize ;
        camSizeChangeSpeed = camSizeDiff / stepsCountCinematic;
        // Position deltas point straight at cinematicCameraPosition, so after all steps the camera
        // sits exactly there.
        camYOffsetChangeSpeed = (cinematicCameraPosition.y - transform.position.y) / stepsCountCinematic;
        camXOffsetChangeSpeed = (cinematicCameraPosition.x - transform.position.x) / stepsCountCinematic;

        StartCoroutine("StartCinematicCameraMode");
    }

    IEnumerator StartCinematicCameraMode()
    {
        for (int i = 0; i < stepsCountCinematic; i++)
        {
            Camera.main.orthographicSize += camSizeChangeSpeed;
            transform.position = new Vector3(transform.position.x + camXOffsetChangeSpeed,
                                             transform.position.y + camYOffsetChangeSpeed,
                                             transform.position.z);
            yield return new WaitForFixedUpdate();
        }
    }

    public void EnableFinalCameraMode()
    {
        finalCameraMode = true;

        // time normalized values
        camSize = Camera.main.orthographicSize;
        // Final mode zooms toward size 6 by subtracting this delta each step, while moving toward
        // finalCameraPosition.
        camSizeDiff = camSize - 6f;
        camSizeChangeSpeed = camSizeDiff / stepsCountFinal;
        camYOffsetChangeSpeed = (finalCameraPosition.y - transform.position.y) / stepsCountFinal;
        camXOffsetChangeSpeed = (finalCameraPosition.x - transform.position.x) / stepsCountFinal;

        StartCoroutine("StartFinalCameraMode");
    }

    IEnumerator StartFinalCameraMode()
    {
        for (int i = 0; i < stepsCountFinal; i++)
        {
            Camera.main.orthographicSize -= camSizeChangeSpeed;
            transform.position = new Vector3(transform.position.x + camXOffsetChangeSpeed,
                                             transform.position.y + camYOffsetChangeSpeed,
                                             transform.position.z);
            yield return new WaitForFixedUpdate();
        }
    }
}
