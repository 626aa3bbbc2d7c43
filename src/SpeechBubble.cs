/*
 * Shows a line of dialogue in a bubble and plays its voice clip. Init sets the text, the facing
 * and the intro animation. Update ends the speech once a minimum reading time has passed and the
 * voice has stopped, and the bubble destroys itself half a second after the outro starts. Close
 * ends the speech early.
 */
using System;
using TMPro;
using UnityEngine;

public class SpeechBubble : MonoBehaviour
{
	public TextMeshPro message;

	private bool active;

	private AudioChannel audio;

	private AnimationHandler2 animationHandler;

	private float time;

	private float endTime;

	private float minTime;

	private const float minTimePerWord = 0.4f;

	public event Action OnEnd;

	public void Init(string text, AudioClip clip, bool isFlipped, bool isReversed = false)
	{
		if (PersistentMonoSingleton<Main>.Instance.isScrambled)
		{
			message.text = StringX.RandomCharacters(text.Length).ToUpper();
		}
		else
		{
			message.text = text.ToUpper();
		}
		base.transform.localScale = Vector3.one.SetX(isFlipped ? (-1) : 1);
		message.transform.localScale = Vector3.one.SetX(isFlipped ? (-1) : 1);
		animationHandler = GetComponent<AnimationHandler2>();
		animationHandler.Play("Intro");
		int wordCount = StringX.WordCount(text);
		// Five words give a minimum of 2 seconds on screen.
		minTime = wordCount * minTimePerWord;
		time = 0f;
		active = true;
		audio = MonoSingleton<AudioManager>.Instance.PlayVoice(clip, isReversed);
	}

	private void Update()
	{
		if (active)
		{
			time += Time.deltaTime;
			// With no audio channel the speech never ends here; only Close ends it.
			if (time > minTime && audio != null && !audio.isPlaying)
			{
				EndSpeech();
			}
			return;
		}
		// endTime counts from the end of the speech, and the bubble is destroyed after 0.5 seconds
		// of it.
		endTime += Time.deltaTime;
		if (endTime > 0.5f)
		{
			Kill();
		}
	}

	public void Close()
	{
		Debug.Log("SpeechBubble Close");
		if (audio != null)
		{
			audio.Stop();
		}
		EndSpeech();
	}

	private void EndSpeech()
	{
		active = false;
		animationHandler.Play("Outro");
		if (this.OnEnd != null)
		{
			this.OnEnd();
		}
	}

	private void Kill()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
