/*
 * Shows a movie on a renderer through a MovieTexturePlayer built in Awake, which also registers
 * with the main camera's PreRenderForward. Update and pre-render calls are passed on to that
 * player, and Play starts it, fades the music and plays the separate audio clip as a sound effect.
 */
using UnityEngine;

public class OldVideoPlayer : MonoBehaviour, IPreRender
{
	public Renderer MovieRenderer;

	public AudioClip Audio;

	public Material MovieTexturePlaybackMaterial;

	public Material Ps4PlaybackMaterial;

	public string Ps4MoviePath;

	private MoviePlayer moviePlayer;

	private bool firstUpdate;

	public bool IsDone
	{
		get
		{
			// False until Awake has built the player.
			return moviePlayer != null && moviePlayer.IsDone();
		}
	}

	private void Awake()
	{
		Camera.main.GetComponent<PreRenderForward>().AddTarget(this);
		moviePlayer = new MovieTexturePlayer(MovieTexturePlaybackMaterial);
		MovieRenderer.sharedMaterial = moviePlayer.GetMaterial();
		firstUpdate = true;
	}

	private void Update()
	{
		moviePlayer.Update();
	}

	public void Play()
	{
		moviePlayer.Play();
		MonoSingleton<AudioManager>.Instance.FadeOutMusic();
		MonoSingleton<AudioManager>.Instance.PlaySFX(Audio);
	}

	public void OnPreRender()
	{
		moviePlayer.OnPreRender();
	}
}
