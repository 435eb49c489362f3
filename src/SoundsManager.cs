/*
 * Plays the clip at a given index of sounds as a one-shot on this object's AudioSource.
 */
using UnityEngine;

public class SoundsManager : MonoBehaviour
{
    public AudioClip[] sounds;

    private AudioSource audioSource;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void PlaySound(int idx)
    {
        audioSource.PlayOneShot(sounds[idx]);
    }
}
