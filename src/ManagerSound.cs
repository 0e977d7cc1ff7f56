/*
 * Plays music, an ambient loop and short sound effects through Unity AudioSources. Music follows a
 * pack: PlayMusicTrack resets the playback state, and on each frame Update lets MusicLogic start
 * the next track whenever the music source is idle. Meanwhile the music volume eases toward a
 * target, and the source stops once it has faded out. Music and ambient volume scale by the
 * player's music setting and effects by the SFX setting; SetMusic copies both settings from the
 * save's account data. Each effect takes the first idle source from a fixed pool, so a burst
 * larger than the pool loses the extra clips.
 */
using System.Collections.Generic;
using UnityEngine;

public class ManagerSound : MonoBehaviour
{
	public AudioClip[] ambientClips;

	public AudioSource audioSourceMusic;

	public AudioSource audioSourceAmbient;

	public AudioSource[] audioSourcesSFX;

	/// <summary>
	/// Indexes already started in the current pack. PlayMusicTrack resets it, and it is used only
	/// to skip PlayOnce tracks that have already played.
	/// </summary>
	private List<int> playedTracks;

	/// <summary>
	/// Set after a FadeOut track starts, and it blocks any further track until PlayMusicTrack
	/// clears it.
	/// </summary>
	private bool dontPlayNextTrack;

	private CSMusicPack currentMusicPack;

	[Header("CENTRAL SFX")]
	public AudioClip click;

	public AudioClip magic;

	public AudioClip explosion;

	public AudioClip gold;

	public AudioClip tutorial;

	public AudioClip equip;

	public AudioClip fastFoward;

	public AudioClip deploy;

	public AudioClip talk;

	public AudioClip heal;

	public AudioClip hover;

	public AudioClip outOfTime;

	public AudioClip objectiveComplete;

	public AudioClip objectiveFailed;

	public AudioClip pageTurn;

	private int targetTrackNumber = -1;

	private bool loopTargetTrack = true;

	/// <summary>
	/// Index in the current pack to play the next time the source is idle; it is -1 until a pack is
	/// set.
	/// </summary>
	private int nextTrackNumber = -1;

	private float musicVolumeTarget = 1f;

	/// <summary>
	/// Eased fade factor that moves toward musicVolumeTarget. The audible volume is this value
	/// times musicVolume. It starts at 0, so the first music fades in.
	/// </summary>
	private float musicVolumeCurrent;

	private float ambientVolumeTarget = 1f;

	private float sfxVolume = 1f;

	private float musicVolume = 1f;

	/// <summary>
	/// Seconds left during which PlayClick is ignored.
	/// </summary>
	private float clickSuppressionTimer;

	public void SetMusic(MetaManagerAllScenes meta)
	{
		sfxVolume = meta.managerSave.s.accountData.sfxVolume;
		musicVolume = meta.managerSave.s.accountData.musicVolume;
	}

	public void PlayMusicTrack(CSMusicPack musicPack)
	{
		currentMusicPack = musicPack;
		nextTrackNumber = 0;
		playedTracks = new List<int>();
		// Looping is turned off so the current clip ends on its own, which lets MusicLogic pick up
		// the new pack at index 0.
		audioSourceMusic.loop = false;
		SetTargetMusicVolume(musicPack.musicVolume);
		dontPlayNextTrack = false;
		if (musicPack.playAmbientTrack)
		{
			PlayAmbient(musicPack.ambientTrack, musicPack.ambientTrackVolume);
		}
		else
		{
			// -1 is outside the clip range, which makes PlayAmbient stop the ambient source.
			PlayAmbient(-1, 0f);
		}
	}

	public void StopMusic()
	{
		SetTargetMusicVolume(0f);
	}

	private void Update()
	{
		MusicLogic();
		// The factor deltaTime*0.25 closes a small share of the gap each frame. At 60 fps that is
		// about 0.4% of the remaining distance per frame, so a fade takes several seconds.
		musicVolumeCurrent = Mathf.Lerp(musicVolumeCurrent, musicVolumeTarget, Time.deltaTime * 0.25f);
		SetActualMusicVolume();
		// Once the music has faded nearly to silence toward a near-zero target, the clip is
		// stopped. The matching check in MusicLogic keeps a new clip from starting.
		if (musicVolumeTarget <= 0.05f && musicVolumeCurrent < 0.01f)
		{
			audioSourceMusic.Stop();
		}
		if (clickSuppressionTimer > 0f)
		{
			clickSuppressionTimer -= Time.deltaTime;
		}
	}

	public void SetMusicPitch(float pitch)
	{
		audioSourceMusic.pitch = pitch;
	}

	private void SetActualMusicVolume()
	{
		audioSourceMusic.volume = musicVolume * musicVolumeCurrent;
	}

	private void SetTargetMusicVolume(float target)
	{
		musicVolumeTarget = target;
	}

	private void MusicLogic()
	{
		if (dontPlayNextTrack)
		{
			return;
		}
		if (currentMusicPack == null)
		{
			return;
		}
		if (audioSourceMusic.isPlaying)
		{
			return;
		}
		if (currentMusicPack.tracks.Count <= 0)
		{
			return;
		}
		if (nextTrackNumber >= currentMusicPack.tracks.Count)
		{
			return;
		}
		// No new track starts while the music is faded out toward silence, which is what lets
		// StopMusic end playback for good.
		if (musicVolumeTarget <= 0.05f && audioSourceMusic.volume < 0.01f)
		{
			return;
		}
		MusicTrack musicTrack = currentMusicPack.tracks[nextTrackNumber];
		if (musicTrack.track == null)
		{
			return;
		}
		audioSourceMusic.clip = musicTrack.track;
		audioSourceMusic.Play();
		if (musicTrack.musicTrackType == MusicTrack.MusicTrackType.FadeOut)
		{
			dontPlayNextTrack = true;
		}
		UpdateTrackNumber();
	}

	/// <summary>
	/// Picks the next index after the current one, wrapping around; a PlayOnce track that was
	/// already played is skipped, others may repeat. If every candidate is skipped, nextTrackNumber
	/// stays unchanged.
	/// </summary>
	private void UpdateTrackNumber()
	{
		playedTracks.Add(nextTrackNumber);
		for (int i = 0; i < currentMusicPack.tracks.Count; i++)
		{
			// With 3 tracks and nextTrackNumber 1, the candidates are tried in the order 2, 0, 1.
			int trackNumber = (nextTrackNumber + i + 1) % currentMusicPack.tracks.Count;
			if (!playedTracks.Contains(trackNumber) || currentMusicPack.tracks[trackNumber].musicTrackType != MusicTrack.MusicTrackType.PlayOnce)
			{
				nextTrackNumber = trackNumber;
				break;
			}
		}
	}

	public void PlayAmbient(int track, float volume)
	{
		// Any out-of-range index, including -1, stops the ambient source instead of playing a
		// clip.
		if (track < 0 || track >= ambientClips.Length)
		{
			audioSourceAmbient.Stop();
			return;
		}
		ambientVolumeTarget = volume;
		SetAmbientVolume();
		audioSourceAmbient.clip = ambientClips[track];
		audioSourceAmbient.Play();
	}

	private void SetAmbientVolume()
	{
		audioSourceAmbient.volume = ambientVolumeTarget * musicVolume;
	}

	public void PlaySFX(AudioClip clip, float volume, float pitchMin, float pitchMax)
	{
		// Only the first idle source is used. If every source is playing, the clip is not played.
		foreach (AudioSource audioSource in audioSourcesSFX)
		{
			if (!audioSource.isPlaying)
			{
				audioSource.clip = clip;
				audioSource.Play();
				audioSource.volume = volume * sfxVolume;
				// Volume and pitch are set right after Play. Pitch is random within the given
				// range, for example 0.95 to 1.05 for a default click.
				audioSource.pitch = Random.Range(pitchMin, pitchMax);
				break;
			}
		}
	}

	public void PlayClick()
	{
		PlayClick(0.95f, 1.05f);
	}

	public void PlayClick(float pitchMin, float pitchMax)
	{
		// The 0.02-second window skips a click that follows closely after another click or an
		// explosion.
		if (!(clickSuppressionTimer > 0f))
		{
			PlaySFX(click, 0.75f, pitchMin, pitchMax);
			clickSuppressionTimer = 0.02f;
		}
	}

	public void PlayGold()
	{
		PlaySFX(gold, 1f, 0.95f, 1.05f);
	}

	public void PlayTalk(float pitchMin, float pitchMax)
	{
		PlaySFX(talk, 1f, pitchMin, pitchMax);
	}

	public void PlayHover()
	{
		PlaySFX(hover, 1f, 1f, 1f);
	}

	public void PlayExplosion()
	{
		PlayExplosion(0.95f, 1.05f);
		// Sets the suppression timer, so a click arriving within 0.02 s of this explosion is
		// skipped.
		clickSuppressionTimer = 0.02f;
	}

	public void PlayExplosion(float pitchMin, float pitchMax)
	{
		PlaySFX(explosion, 1f, pitchMin, pitchMax);
	}

	public void PlayObjectiveComplete()
	{
		PlaySFX(objectiveComplete, 1f, 0.8f, 0.8f);
	}

	public void PlayObjectiveFailed()
	{
		PlaySFX(objectiveFailed, 1f, 1f, 1f);
	}

	public void PlayMagic()
	{
		PlayMagic(1f);
	}

	public void PlayMagic(float pitch)
	{
		PlaySFX(magic, 0.5f, pitch, pitch);
	}

	public void PlayTutorial()
	{
		PlaySFX(tutorial, 1f, 1f, 1f);
	}

	public void PlayPageTurn()
	{
		PlaySFX(pageTurn, 1f, 1f, 1f);
	}

	public void PlayEquip()
	{
		PlaySFX(equip, 1f, 1f, 1f);
	}

	public void PlayHeal()
	{
		PlaySFX(heal, 1f, 1f, 1f);
	}

	public void PlayOutOfTime()
	{
		PlaySFX(outOfTime, 1f, 1f, 1f);
	}

	public void PlayFastFoward(float pitch)
	{
		PlaySFX(click, 1f, pitch, pitch);
	}

	public void PlayDeploy()
	{
		PlaySFX(deploy, 0.9f, 0.95f, 1.05f);
	}

	public float GetMaxSFXVolume()
	{
		return sfxVolume;
	}

	public void ChangeMaxSFXVolume(float value)
	{
		// A new SFX level reaches only later PlaySFX calls, because sources already playing keep
		// the volume they were started with.
		sfxVolume = value;
		SetAmbientVolume();
	}

	public void ChangeMaxMusicVolume(float value)
	{
		// Snapping the fade to its target skips the slow ease, so the new music level is heard at
		// once, and the ambient source is rescaled as well.
		musicVolumeCurrent = musicVolumeTarget;
		musicVolume = value;
		SetActualMusicVolume();
		SetAmbientVolume();
	}
}
