/*
 * Spawns the final titles under this object's parent and shows them, fades the background music
 * out, and switches to the final music track. gameManager is found in Start, so the music methods
 * need Start to have run.
 */
using UnityEngine;

public class FinalTitlesCreator : MonoBehaviour
{
    public GameObject titles;

    private GameManager gameManager;

    // Use this for initialization
    public void Start ()
    {
        gameManager = FindObjectOfType<GameManager>();
    }

    public void CreateTitles()
    {
        GameObject newTitles = Instantiate(titles);

        newTitles.transform.SetParent(gameObject.transform.parent);

        RectTransform newTitlesRect = newTitles.GetComponent<RectTransform>();
        // Position and scale are reset after reparenting, so the copy sits centred at unit scale.
        newTitlesRect.anchoredPosition = new Vector2(0, 0);
        newTitlesRect.localScale = new Vector3(1, 1, 1);

        newTitles.GetComponent<Animator>().SetTrigger("Show");
    }

    public void StartOfVolumeDecreasing()
    {
        StartCoroutine("DecreaseMusicVolume");
    }

    System.Collections.IEnumerator DecreaseMusicVolume()
    {
        // Thirty steps of 1/30 every 0.2 s take a full-volume track to silence in 6 seconds.
        int stepsCount = 30;
        float duration = 6;
        for (int i = 0; i < stepsCount; i++)
        {
            gameManager.audios.backgroundMusic.volume -= 1.0f / stepsCount;
            yield return new WaitForSeconds(duration / stepsCount);
        }
    }

    public void PlayFinalTitlesMusic()
    {
        gameManager.audios.backgroundMusic.Stop();
        gameManager.audios.finalMusic.Play();
    }
}
