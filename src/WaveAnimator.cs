using UnityEngine;

/// <summary>
/// Camera image effect of the map's current wave: PlayEffect restarts the shader time, and the wave
/// runs through its material for effectTime seconds.
/// </summary>
public class WaveAnimator : MonoBehaviour
{
	public Material material;
	public float effectTime = 5.0f;

	float time = 0.0f;
	bool isActive = false;

	public void PlayEffect()
	{
		time = 0f;
		isActive = true;
	}

	void Update()
	{
		if (isActive)
		{
			time += Time.deltaTime;
			material.SetFloat("_DeltaTime", time);
			if (time > effectTime)
			{
				isActive = false;
			}
		}
	}

	/// <summary>
	/// When inactive, a plain copy passes the frame through unchanged.
	/// </summary>
	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		if (isActive)
			Graphics.Blit(source, destination, material);
		else
			Graphics.Blit(source, destination);
	}
}
