/*
 * Plain serializable holder for three audio mixer snapshots and three music sources, with no
 * behavior of its own.
 */
using UnityEngine;
using UnityEngine.Audio;

[System.Serializable]
public class Audios 
{
	public AudioMixerSnapshot defaultSnapshot;
	public AudioMixerSnapshot pauseSnapshot;
	public AudioMixerSnapshot defeatSnapshot;
	public AudioSource backgroundMusic;
	public AudioSource introMusic;
	public AudioSource finalMusic;
}
