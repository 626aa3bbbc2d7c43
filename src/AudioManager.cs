/*
 * Pools Unity audio channels for music and sound effects, reusing an idle channel from the
 * matching list or creating a child object when every channel in it is busy. The play methods
 * compute a volume from the static maximums times the level from GameSaveManager and then go
 * through PlaySound. Effects and voice lines duck the music; Update lets it climb back over
 * DuckIncreaseTime or, after FadeOutMusic, fades it to zero and stops it. The mute flags set their
 * list's volume to zero and notify listeners through the change events.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoSingleton<AudioManager>
{
	/// <summary>
	/// FindFreeChannel appends channels here, and a channel stays in its list after it stops so a
	/// later play can reuse it.
	/// </summary>
	public List<AudioChannel> channelMusicList = new List<AudioChannel>();
	public List<AudioChannel> channelSFXList = new List<AudioChannel>();

	/// <summary>
	/// These are ceilings multiplied by the saved level; voice lines use maxVolumeVoice but play on
	/// SFX channels and follow the SFX level.
	/// </summary>
	public static float maxVolumeSFX = 0.65f;
	public static float maxVolumeVoice = 0.9f;
	public static float maxVolumeMusic = 0.7f;

	public static int lowPassFilterCutoffFreq = 2250;

	// Musica da quando iniziamo a suonare con 0 di incremento a 1 del
	// incremento a DuckVolume per DuckIncrease tempo.
	public static float DuckVolumePercentage = 0.85f;
	/// <summary>
	/// A duck lasts DuckTime plus DuckIncreaseTime: music holds the reduced level for DuckTime,
	/// then climbs back over DuckIncreaseTime.
	/// </summary>
	public static float DuckTime = 0.01f;
	public static float DuckIncreaseTime = 0.1f;

	public static float FadeTime = 0.6f;

	public enum Type { Music, SFX }

	public event System.Action<bool> OnMuteMusicChanged;
	public event System.Action<bool> OnMuteSFXChanged;

	/// <summary>
	/// Update checks duckTimer before fadeTimer, so a duck started during a fade pauses the fade
	/// until the duck ends.
	/// </summary>
	private float duckTimer = 0;
	private float fadeTimer = 0;

	[SerializeField]
	private bool _muteMusic;
	public bool muteMusic
	{
		get
		{
			return _muteMusic;
		}
		set
		{
			_muteMusic = value;
			for (int i = 0; i < channelMusicList.Count; i++)
				channelMusicList[i].mute = _muteMusic;
			// Unmuting restores the full volume from the saved level, which overwrites any duck or
			// fade level in progress.
			SetVolume(Type.Music, muteMusic ? 0 : maxVolumeMusic * GameSaveManager.GetMusicLevel());
			if (OnMuteMusicChanged != null)
				OnMuteMusicChanged(_muteMusic);
		}
	}

	private bool _muteSFX;
	public bool muteSFX
	{
		get
		{
			return _muteSFX;
		}
		set
		{
			_muteSFX = value;
			// This setter leaves each channel's mute flag alone; muting works through volume and
			// through PlaySFX and PlayVoice returning null.
			SetVolume(Type.SFX, muteSFX ? 0 : maxVolumeSFX * GameSaveManager.GetSFXLevel());
			if (OnMuteSFXChanged != null)
				OnMuteSFXChanged(_muteSFX);
		}
	}

	AudioSource tmpAudioSource;
	AudioChannel tmpAudioChannel;

	public void ToggleMusicMute()
	{
		muteMusic = !muteMusic;
	}

	public void ToggleSFXMute()
	{
		muteSFX = !muteSFX;
	}

	//Play new sound.
	public AudioChannel PlaySound(AudioClip newClip, Type type, bool isMute, bool loop = false, float newVolume = 1.0f, float newPitch = 1.0f)
	{
		AudioChannel audioChannel = FindFreeChannel(type);

		audioChannel.clip = newClip;
		audioChannel.loop = loop;
		audioChannel.volume = newVolume;
		audioChannel.pitch = newPitch;

		// A negative pitch plays backward, so the clip starts at 99% of its length to leave audio
		// to run back through; otherwise it starts at 0.
		if (newPitch < 0)
		{
			audioChannel.time = (audioChannel.clip.length * 0.99f);
		}
		else
		{
			audioChannel.time = 0;
		}

		audioChannel.mute = isMute;

		// Music channels get a low-pass filter, disabled until MuffleMusic turns it on.
		if (type == Type.Music)
		{
			audioChannel.lowPassFilter = audioChannel.gameObject.AddComponent<AudioLowPassFilter>();
			audioChannel.lowPassFilter.cutoffFrequency = (float)lowPassFilterCutoffFreq;
			audioChannel.lowPassFilter.enabled = false;
		}

		audioChannel.Play();

		return audioChannel;
	}

	//Stop source.
	public void StopSound(AudioChannel source)
	{
		// FindSource searches only the music list, so for an SFX channel it returns null and the
		// channel passed in is stopped directly.
		AudioChannel audioSource = FindSource(source);
		if (audioSource == null)
			audioSource = source;

		audioSource.Stop();
	}

	//Delete source when not in use.
	public void KillSound(AudioChannel source)
	{
		// The music list is searched first; the match is told to Die, its GameObject destroyed and
		// its entry removed. A channel in neither list is left as it is.
		for (int i = 0; i < channelMusicList.Count; i++)
		{
			if (channelMusicList[i] == source)
			{
				channelMusicList[i].Die();

				Destroy(channelMusicList[i].gameObject);
				channelMusicList.RemoveAt(i);
				return;
			}
		}

		for (int i = 0; i < channelSFXList.Count; i++)
		{
			if (channelSFXList[i] == source)
			{
				channelSFXList[i].Die();

				Destroy(channelSFXList[i].gameObject);
				channelSFXList.RemoveAt(i);
				return;
			}
		}
	}

	//Kill all sources.
	[ContextMenu("Kill All Sounds")]
	public void KillAllSounds()
	{
		for (int i = 0; i < channelMusicList.Count; i++)
		{
			Destroy(channelMusicList[i].gameObject);
		}

		// Only music channels are destroyed here; the SFX list keeps its channels.
		channelMusicList = new List<AudioChannel>();
	}

	//Stop all sounds based on type.
	public void Stop(Type type)
	{
		if (type == Type.Music)
		{
			Stop(channelMusicList);
		}
		else if (type == Type.SFX)
		{
			Stop(channelSFXList);
		}
	}

	void Stop(List<AudioChannel> audioChannelList)
	{
		for (int i = 0; i < audioChannelList.Count; i++)
		{
			audioChannelList[i].Stop();
		}
	}

	public void MuffleMusic(bool flag = true)
	{
		for (int i = 0; i < channelMusicList.Count; i++)
		{
			AudioChannel channel = channelMusicList[i];
			// Each music channel's filter comes from PlaySound; passing false removes the muffle.
			channel.lowPassFilter.enabled = flag;
		}
	}

	//Find source of sound.
	public AudioChannel FindSource(AudioChannel source)
	{
		for (int i = 0; i < channelMusicList.Count; i++)
		{
			if (channelMusicList[i] == source)
			{
				return channelMusicList[i];
			}
		}

		return null;
	}

	//CREATION.
	AudioChannel CreateNewChannel()
	{
		// The object name is built from the music list count, whichever list the channel joins.
		GameObject newSource = new GameObject("AudioChannel" + channelMusicList.Count);

		return CreateNewChannel(newSource);
	}

	//Create new channel.
	AudioChannel CreateNewChannel(GameObject source)
	{
		source.AddComponent<AudioChannel>();
		source.transform.parent = transform;

		AudioChannel newSource = source.GetComponent<AudioChannel>();
		newSource.Init(this);

		return newSource;
	}

	//Find free channel.
	AudioChannel FindFreeChannel(Type type)
	{
		if (type == Type.Music)
		{
			return FindFreeChannel(channelMusicList);
		}
		else if (type == Type.SFX)
		{
			return FindFreeChannel(channelSFXList);
		}

		return FindFreeChannel(channelMusicList);
	}

	//Find free channel.
	AudioChannel FindFreeChannel(List<AudioChannel> audioChannelList)
	{
		// Idle means not playing, so finished or stopped channels are reused before the list grows
		// by one.
		for (int i = 0; i < audioChannelList.Count; i++)
		{
			if (!audioChannelList[i].isPlaying)
			{
				return audioChannelList[i];
			}
		}

		//None found, so create new channel.
		tmpAudioChannel = CreateNewChannel();
		audioChannelList.Add(tmpAudioChannel);

		return tmpAudioChannel;
	}

	//Play sfx sound.
	public AudioChannel PlaySFX(AudioClip clip)
	{
		return PlaySFX(clip, -1, false);
	}

	public AudioChannel PlaySFX(AudioClip clip, float volume, bool reverse = false)
	{
		if (_muteSFX)
			return null;

		float newVolume;

		// -1 means no explicit volume. For example, volume 0.5 with an SFX level of 1 gives 0.5 *
		// 0.65 = 0.325.
		if (volume == -1)
		{
			newVolume = maxVolumeSFX * GameSaveManager.GetSFXLevel();
		}
		else
		{
			newVolume = volume * maxVolumeSFX * GameSaveManager.GetSFXLevel();
		}

		// Music is ducked before the effect starts, so the two overlap at the lowered music level.
		DuckMusic();

		float pitch = reverse ? -1 : 1;

		return PlaySound(clip, Type.SFX, muteSFX, false, newVolume, pitch);
	}

	public AudioChannel PlayVoice(AudioClip clip, bool reverse = false)
	{
		if (_muteSFX)
			return null;

		DuckMusic();

		return PlaySound(clip, Type.SFX, muteSFX, false, maxVolumeVoice * GameSaveManager.GetSFXLevel(), reverse ? -1 : 1);
	}

	//Play music sound.
	public AudioChannel PlayMusic(AudioClip clip)
	{
		// Music loops and takes the current music mute flag.
		return PlaySound(clip, Type.Music, muteMusic, true, maxVolumeMusic * GameSaveManager.GetMusicLevel());
	}

	public void SetVolume(Type type, float volume)
	{
		if (type == Type.Music)
		{
			SetVolume(channelMusicList, volume);
		}
		else if (type == Type.SFX)
		{
			SetVolume(channelSFXList, volume);
		}
	}

	void SetVolume(List<AudioChannel> audioChannelList, float volume)
	{
		for (int i = 0; i < audioChannelList.Count; i++)
		{
			audioChannelList[i].volume = volume;
		}
	}

	void Update()
	{
		float mult = 1;
		bool changed = false;

		// With the defaults the duck starts at 0.11 s. Nothing changes until it drops below 0.1;
		// at 0.05, mult = 0.15 * 0.5 + 0.85 = 0.925, and it reaches 1 as the timer runs out.
		if (duckTimer > 0)
		{
			duckTimer -= Time.deltaTime;
			if (duckTimer < DuckIncreaseTime)
			{
				mult = Mathf.Clamp01((1.0f - DuckVolumePercentage) * ((DuckIncreaseTime - duckTimer) / DuckIncreaseTime) + DuckVolumePercentage);
				changed = true;
			}
		}
		else if (fadeTimer > 0)
		{
			// The fade runs while fadeTimer is positive. Once it reaches zero this branch
			// stops running and music keeps its last volume. With FadeTime 0.6, 0.3 s in gives
			// mult 0.5.
			fadeTimer -= Time.deltaTime;
			mult = Mathf.Clamp01(fadeTimer / FadeTime);
			changed = true;

			// Once the fade reaches zero, every music channel is stopped.
			if (mult <= 0)
			{
				Stop(Type.Music);
			}
		}

		// While music is muted the timers still run, but the volume is left at zero.
		if (changed && !_muteMusic)
		{
			float newVolume = maxVolumeMusic * GameSaveManager.GetMusicLevel() * mult;
			SetVolume(Type.Music, newVolume);
		}
	}

	public void DuckMusic()
	{
		// Music drops at once to 85% of its normal level. Each call restarts the timer, so effects
		// played in quick succession keep the music ducked.
		duckTimer = DuckTime + DuckIncreaseTime;
		if (!_muteMusic)
			SetVolume(Type.Music, maxVolumeMusic * GameSaveManager.GetMusicLevel() * DuckVolumePercentage);
	}

	public void FadeOutMusic()
	{
		duckTimer = 0;
		// Clearing duckTimer lets the fade branch of Update run on the next frame.
		fadeTimer = FadeTime;
	}
}
