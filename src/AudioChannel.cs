using UnityEngine;

/// <summary>
/// One pooled channel of the AudioManager: a component on its own game object that plays through
/// an AudioSource there. A channel that is not playing is free for the next sound.
/// </summary>
public class AudioChannel : MonoBehaviour
{
	#region Variables
	private AudioManager audioManager;
	private AudioSource audioSource;

	/// <summary>
	/// Only music channels get one; AudioManager adds and sets it.
	/// </summary>
	public AudioLowPassFilter lowPassFilter;
	#endregion

	#region Properties
	public AudioClip clip
	{
		get { return audioSource.clip; }
		set { audioSource.clip = value; }
	}

	public bool loop
	{
		get { return audioSource.loop; }
		set { audioSource.loop = value; }
	}

	public float volume
	{
		get { return audioSource.volume; }
		set { audioSource.volume = value; }
	}

	public float pitch
	{
		get { return audioSource.pitch; }
		set { audioSource.pitch = value; }
	}

	public bool mute
	{
		get { return audioSource.mute; }
		set { audioSource.mute = value; }
	}

	public float time
	{
		get { return audioSource.time; }
		set { audioSource.time = value; }
	}

	public bool isPlaying
	{
		get { return audioSource.isPlaying; }
	}
	#endregion

	#region Methods
	public void Init(AudioManager audioManager)
	{
		this.audioManager = audioManager;
		audioSource = gameObject.AddComponent<AudioSource>();
	}

	public void Play()
	{
		audioSource.Play();
	}

	public void Stop()
	{
		audioSource.Stop();
	}

	/// <summary>
	/// Stops the sound and lets go of its clip before the channel's object is destroyed.
	/// </summary>
	public void Die()
	{
		audioSource.Stop();
		audioSource.clip = null;
	}
	#endregion
}
