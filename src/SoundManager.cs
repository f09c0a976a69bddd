/*
 * Owns the game's audio sources: one-shot effects, an alarm and three music tracks, of which the
 * Play methods leave only one playing. The mute settings live on Account. The toggle methods write
 * them, save the whole account, and then SetMusic applies them to the sources.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	public static SoundManager instance;
	public bool MusicMuted;
	public bool SoundMuted;

	//Audio sources
	public AudioSource MenuMusic;
	public AudioSource ActionMusic;
	public AudioSource SneakMusic;

	public AudioSource[] fx;

	public AudioSource lootPickup;
	public AudioSource death;
	public AudioSource Alarm;

	public AudioSource buySound;

	public void Init ()
	{
		instance = this;
		SetMusic();
	}

	public void PlayBuySound ()
	{
		// This checks the SoundMuted field on this class, not Account.MuteSound.
		if(SoundMuted == true)
			return;

		buySound.Play();
	}


	public void PlayLootpickup ()
	{
		if(SoundMuted == true)
			return;

		lootPickup.Play();
	}

	public void PlayDeath ()
	{
		if(SoundMuted == true)
			return;

		death.Play();
	}

	/// <summary>
	/// No mute-flag check of its own.
	/// </summary>
	public void PlayAlarm ()
	{
		Alarm.Play();
	}

	public void StopAlarm ()
	{
		Alarm.Stop();
	}

	/// <summary>
	/// Does nothing if Account has not been created yet; the three music sources and the fx array
	/// follow the mute flags.
	/// </summary>
	public void SetMusic ()
	{
		if(Account.instance == null)
		return;

		MenuMusic.mute = Account.instance.MuteMusic;
		ActionMusic.mute = Account.instance.MuteMusic;
		SneakMusic.mute = Account.instance.MuteMusic;

		foreach(AudioSource AS in fx)
		{
			AS.mute = Account.instance.MuteSound;
		}
	}

	public void StopAllMusic ()
	{
		MenuMusic.Stop();
		ActionMusic.Stop();
		SneakMusic.Stop();
	}

	/// <summary>
	/// All tracks are stopped first, so only the menu track ends up playing.
	/// </summary>
	public void PlayMenu ()
	{
		StopAllMusic();
		MenuMusic.Play();
	}

	public void PlayAction ()
	{
		StopAllMusic();
		ActionMusic.Play();
	}

	public void PlaySneak ()
	{
		StopAllMusic();
		SneakMusic.Play();
	}

	/// <summary>
	/// Saving goes through Account.Save, which also saves the player customization and the
	/// Database.
	/// </summary>
	public void PlayMusic ()
	{
		Account.instance.MuteMusic = false;
		Account.instance.Save();
		SetMusic();
	}

	public void StopMusic ()
	{
		Account.instance.MuteMusic = true;
		Account.instance.Save();
		SetMusic();
	}

	public void UnMuteSound ()
	{
		Account.instance.MuteSound = false;
		Account.instance.Save();
		SetMusic();
	}

	public void MuteSound ()
	{
		Account.instance.MuteSound = true;
		Account.instance.Save();
		SetMusic();
	}
}
