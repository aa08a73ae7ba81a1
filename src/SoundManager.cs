/*
 * Owns the game's two audio channels, music and effects. Start adds both as AudioSources on this
 * GameObject and publishes them through static fields, so other code can play sound through the
 * static methods without a reference to this object. Those static calls depend on Start having run
 * first. Mute changes are written to both the source and the GameState flags, so Start can restore
 * them later.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	//Audiosources for music and SFX
	public static AudioSource AUDIOSOURCEMUSIC;
	/// <summary>
	/// Static, so a second SoundManager's Start would replace both sources.
	/// </summary>
	public static AudioSource AUDIOSOURCESFX;
	public AudioClip _music;
	
	private float _lastMusicVolume;                  
	private float _lastSFXVolume;

	/// <summary>
	/// Applied only in Start, so changing it later affects nothing until SetVolume is called.
	/// </summary>
	public static float MUSICVOLUME = 0.5f;
	public static float SOUNDFXVOLUME = 1f;

	void Start()
	{
		AUDIOSOURCEMUSIC = gameObject.AddComponent<AudioSource>();
		AUDIOSOURCESFX = gameObject.AddComponent<AudioSource>();

		// Restores the mute choices saved in GameState.
		AUDIOSOURCEMUSIC.mute = GameState.MUTEMUSIC;
		AUDIOSOURCESFX.mute = GameState.MUTESFX;

		_lastMusicVolume = MUSICVOLUME;
		_lastSFXVolume = SOUNDFXVOLUME;

		//Set loop for Music on AudioSource
		AUDIOSOURCEMUSIC.loop = true;

		SetVolume(AUDIOSOURCEMUSIC, MUSICVOLUME);
		SetVolume(AUDIOSOURCESFX, SOUNDFXVOLUME);

		if(_music)
		{
			PlayMusic(_music);
		}
	}

	//USE THIS FOR SOUND FX
	public static void PlayOneShot(AudioClip clip)
	{
		// One-shots overlap on the shared effects source and follow its mute and volume.
		AUDIOSOURCESFX.PlayOneShot(clip);
	}

	//USE THIS FOR MUSIC
	public static void PlayMusic(AudioClip clip)
	{
		// Stopping before swapping the clip makes the new track start from the beginning.
		AUDIOSOURCEMUSIC.Stop();
		AUDIOSOURCEMUSIC.clip = clip;
		AUDIOSOURCEMUSIC.loop = true;
		AUDIOSOURCEMUSIC.Play();
	}

	public static void MuteMusic(bool mute)
	{
		AUDIOSOURCEMUSIC.mute = mute;
		GameState.MUTEMUSIC = mute;
	}

	public static void MuteSFX(bool mute)
	{
		AUDIOSOURCESFX.mute = mute;
		GameState.MUTESFX = mute;
	}

	public static void MuteAll(bool mute)
	{
		AUDIOSOURCEMUSIC.mute = mute;
		AUDIOSOURCESFX.mute = mute;
		GameState.MUTEMUSIC = mute;
		GameState.MUTESFX = mute;
	}
	
	public static void SetVolume(AudioSource audiosource, float vol)
	{
		audiosource.volume = vol;

	}
}
