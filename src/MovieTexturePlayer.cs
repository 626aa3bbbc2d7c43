/*
 * Drives the movie texture taken from the material. The constructor starts it without looping, the
 * first Update pauses it, and Play stops and replays it while recording the start time.
 */
using UnityEngine;

public class MovieTexturePlayer : MoviePlayer
{
	private readonly MovieTexture movieTexture;

	private float playStartTime;

	private bool firstUpdate;

	public MovieTexturePlayer(Material material)
		: base(material)
	{
		movieTexture = (MovieTexture)material.mainTexture;
		movieTexture.loop = false;
		movieTexture.Play();
		firstUpdate = true;
	}

	public override bool IsDone()
	{
		// Done once level time since the last Play reaches the clip's duration.
		return Time.timeSinceLevelLoad - playStartTime >= movieTexture.duration;
	}

	public override void OnPreRender()
	{
	}

	public override void Pause()
	{
		movieTexture.Pause();
	}

	public override void Play()
	{
		Debug.Log("MovieTexturePlayer Play");
		movieTexture.Stop();
		playStartTime = Time.timeSinceLevelLoad;
		movieTexture.Play();
	}

	public override void Update()
	{
		if (firstUpdate)
		{
			Pause();
			firstUpdate = false;
		}
	}
}
