/*
 * Keeps one sound-effects player alive across scenes, in the same way as MusicController. It has
 * one method per game event, and each plays a fixed clip from one of several arrays through a
 * shared AudioSource. PlayOneShot lets effects overlap, and muting the source silences all of them
 * at once. Each method relies on its array holding a clip at the hard-coded index.
 */
using UnityEngine;

public class SoundController : MonoBehaviour 
{
	
	public static SoundController sound;
	public AudioClip[] soundClips;
	public AudioClip[] swapItemSoundClips;
	public AudioClip[] eatItemSoundClips;
	public AudioClip[] createItemSoundClips;
	public AudioClip[] levelSoundClips;
	public AudioClip[] popupSoundClips;

	public AudioSource audioSource;

	/// <summary>
	/// Running count for MatchSwap's rotating clips, while numberMatchSwap sets how many clips take
	/// part in the rotation.
	/// </summary>
	int countMatchSwap = 0;
	int numberMatchSwap = 3;

	void Awake()
	{
		if(sound == null)
        {
			DontDestroyOnLoad(gameObject);
			sound = this;
		}
		else if(sound != this)
		{
			Destroy(gameObject);
		}
	}

	public void SoundOn()
	{
		audioSource.mute = false;
	}

	public void SoundOff()
	{
		audioSource.mute = true;
	}

	#region Click / swap / matchswap
	public void Click()
	{
		audioSource.PlayOneShot(soundClips[0]);
	}

	public void MatchSwap()
	{
		countMatchSwap++;

		// The index is count%3 + 1, so counts 1, 2 and 3 pick clips 2, 3 and 1 before the reset.
		// Slot 0 is left for WrongSwap, so the array needs at least four clips.
		audioSource.PlayOneShot(swapItemSoundClips[countMatchSwap%numberMatchSwap + 1]);

		// Resetting at 3 keeps the counter from growing without bound, while that step still
		// yields index 1.
		if(countMatchSwap == numberMatchSwap)
		{
			countMatchSwap = 0;
		}
	}

	public void WrongSwap()
	{
		audioSource.PlayOneShot(swapItemSoundClips[0]);
	}

	#endregion

	#region EatItem
	public void Hammer()
	{
		audioSource.PlayOneShot(eatItemSoundClips[0]);
	}

	public void ExplodeBoom()
	{
		audioSource.PlayOneShot(eatItemSoundClips[1]);
	}

	public void ExlodedThunder()
	{
		audioSource.PlayOneShot(eatItemSoundClips[2]);
	}

	public void FireMagic()
	{
		audioSource.PlayOneShot(eatItemSoundClips[3]);
	}

	public void ResolveImpediment()
	{
		audioSource.PlayOneShot(eatItemSoundClips[4]);
	}

	public void GetCoin()
	{
		audioSource.PlayOneShot(eatItemSoundClips[5]);
	}

	public void GetTime()
	{
		audioSource.PlayOneShot(eatItemSoundClips[6]);
	}

	public void DoubleScore()
	{
		audioSource.PlayOneShot(eatItemSoundClips[7]);
	}

	public void GetCookie()
	{
		audioSource.PlayOneShot(eatItemSoundClips[8]);
	}

	public void GetGift()
	{
		audioSource.PlayOneShot(eatItemSoundClips[9]);
	}
    
    public void CatchAnimal()
    {

        // This needs eatItemSoundClips to hold at least eleven clips.
        audioSource.PlayOneShot(eatItemSoundClips[10]);
    }




	#endregion

	#region CreateItem
	public void CreateMagicItem()
	{
		audioSource.PlayOneShot(createItemSoundClips[0]);
	}

	public void CreateCookie()
	{
		audioSource.PlayOneShot(createItemSoundClips[1]);
	}

    public void CreateAnimal()
    {

        audioSource.PlayOneShot(createItemSoundClips[2]);
    }

    #endregion

    #region OnLevel
    public void FirePointerMove()
	{
		audioSource.PlayOneShot(levelSoundClips[0]);
	}

	public void FirePointerTime()
	{
		audioSource.PlayOneShot(levelSoundClips[1]);
	}

	public void LevelCompleteVoice()
	{
		audioSource.PlayOneShot(levelSoundClips[2]);
	}

	public void LevelComplete()
	{
		audioSource.PlayOneShot(levelSoundClips[3]);
	}

	public void LevelFailVoice()
	{
		audioSource.PlayOneShot(levelSoundClips[4]);
	}

	public void LevelFail()
	{
		audioSource.PlayOneShot(levelSoundClips[5]);
	}
	#endregion

	#region Popup
	public void NotifyLetGo()
	{
		audioSource.PlayOneShot(popupSoundClips[0]);
	}

	public void NotifyStarUp()
	{
		audioSource.PlayOneShot(popupSoundClips[1]);
	}

	public void NotifyGood()
	{
	}

	public void NotifyAwesome()
	{
	}

	public void NotifyPerfect()
	{
	}

	public void NotifyMagicTime()
	{
		// Popup clips are read at indices 0, 1 and 6 to 9, so the array needs ten entries.
		audioSource.PlayOneShot(popupSoundClips[6]);
	}

	public void NotifyCompleteTargetVoice()
	{
		audioSource.PlayOneShot(popupSoundClips[7]);
	}

	public void NotifyCompleteTarget()
	{
		audioSource.PlayOneShot(popupSoundClips[8]);
	}

	public void NotifyMission()
	{
		audioSource.PlayOneShot(popupSoundClips[9]);
	}

	#endregion
}
