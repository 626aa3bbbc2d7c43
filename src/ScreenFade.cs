using UnityEngine;

/// <summary>
/// Full-screen colour over a camera's image. Fade moves the colour to a target over a time; every
/// fade that reaches its target raises the shared OnComplete. SetColor and Clear change the colour
/// at once and stop a fade without raising it.
/// </summary>
public class ScreenFade : MonoBehaviour
{
	public static event OnCompleteEvent OnComplete;

	/// <summary>
	/// Seconds taken by FadeToBlack and FadeToClear.
	/// </summary>
	public float fadeTime = 1f;

	/// <summary>
	/// Draws the colour over the image; its colour is the current fade colour.
	/// </summary>
	public Material material;

	private ColorTween colorTween;

	public Color currentColor
	{
		get { return fadeTween.currentValue; }
	}

	private ColorTween fadeTween
	{
		get
		{
			if (colorTween == null)
			{
				colorTween = new ColorTween(Color.clear, "ScreenFade");
				colorTween.OnComplete += HandleOnCompleteColorTween;
			}
			return colorTween;
		}
	}

	public void SetColor(Color color)
	{
		fadeTween.tweening = false;
		fadeTween.currentValue = color;
	}

	public void Clear()
	{
		SetColor(Color.clear);
	}

	public void Fade(Color targetColor, float time)
	{
		fadeTween.Tween(currentColor, targetColor, time);
	}

	public void FadeToBlack()
	{
		Fade(Color.black, fadeTime);
	}

	public void FadeToClear()
	{
		Fade(Color.clear, fadeTime);
	}

	void Update()
	{
		fadeTween.Loop(Time.deltaTime);
	}

	/// <summary>
	/// A clear colour passes the frame through unchanged.
	/// </summary>
	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		if (currentColor.a > 0f)
		{
			material.color = currentColor;
			Graphics.Blit(source, destination, material);
		}
		else
		{
			Graphics.Blit(source, destination);
		}
	}

	void HandleOnCompleteColorTween()
	{
		if (OnComplete != null)
			OnComplete();
	}
}
