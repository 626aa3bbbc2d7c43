/*
 * Stops all sounds on start, then plays the title music from the music database.
 */
using UnityEngine;

public class MainThemeLooper : MonoBehaviour
{
	private void Start()
	{
		AudioClip titleMusic = PersistentMonoSingleton<MusicDatabase>.Instance.GetTitleMusic();
		MonoSingleton<AudioManager>.Instance.KillAllSounds();
		MonoSingleton<AudioManager>.Instance.PlayMusic(titleMusic);
	}
}
