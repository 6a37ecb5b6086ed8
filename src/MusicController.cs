/*
 * Keeps one music player alive across scenes: the first instance survives scene loads, and any
 * later duplicate destroys itself.
 */
using UnityEngine;

public class MusicController : MonoBehaviour {
	
	public static MusicController music;
	public AudioClip[] musicClips;
	public AudioSource audioSource;

	void Awake()
	{
		if(music == null)
        {
			DontDestroyOnLoad(gameObject);
			music = this;
		}
		else if(music != this)
		{
			Destroy(gameObject);
		}
	}

	public void MusicOn()
	{
		audioSource.mute = false;
	}

	public void MusicOff()
	{
		audioSource.mute = true;
	}

	public void PlayOnHome()
	{
		audioSource.clip = musicClips[0];
		audioSource.Play();
	}

	public void PlayOnMap()
	{
		audioSource.clip = musicClips[1];
		audioSource.Play();
	}

	public void PlayOnGamePlay()
	{
		// The int overload excludes its upper bound, so rand runs from 1 to Length-1 and never
		// picks the home clip; at least two clips are needed.
		int rand = Random.Range(1,musicClips.Length);
		audioSource.clip = musicClips[rand];
		audioSource.Play();
	}

	public void SetVolumn(float vol)
	{
		audioSource.volume = vol;
	}
}
