/*
 * Reveals a TextMesh Pro message one sentence at a time, fading each sentence's alpha from 0 to 1
 * after a half-second pause, then raises OnEnd. Init splits the message, and UpdateAnimation
 * rebuilds the full rich text at every step before chaining to the next sentence. Once the first
 * pause has passed, a click or Action1 shows the whole message at once and raises OnEnd.
 */
using System;
using TMPro;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class NarratedMessage : MonoBehaviour
{
	public event Action OnEnd;

	private string message;
	private TextMeshProUGUI text;
	private Color originalColor;
	private int currentSentenceIndex;
	private bool hasEnded;
	private float currentAlpha;
	private float currentFadeSpeed;
	private bool canUpdate;

	private List<string> sentenceList = new List<string>();

	public void Init(string message, bool DontSetColor = false)
	{
		this.message = message;

		text = GetComponent<TextMeshProUGUI>();
		text.text = string.Empty;

		hasEnded = false;
		currentSentenceIndex = 0;
		sentenceList.Clear();

		if (DontSetColor == false)
			originalColor = text.color;

		CalculateSentenceList();
		canUpdate = false;
		StartCurrentFade();
	}

	/// <summary>
	/// Sets the color before calling the other overload, whose true flag keeps it from being
	/// overwritten by the text's own color.
	/// </summary>
	public void Init(string message, Color overrideColor, TMPro.FontStyles overrideFontStyle = FontStyles.Normal)
	{
		originalColor = overrideColor;
		text = GetComponent<TextMeshProUGUI>();
		text.fontStyle = overrideFontStyle;
		Init(message, true);
	}

	/// <summary>
	/// The regex keeps matched marks and backslash-c pairs as tokens. One-character tokens join the
	/// current sentence; after the first longer token, each longer one starts a new sentence. E.g.
	/// "Hello, world. Bye" gives "Hello,", " world." and " Bye".
	/// </summary>
	private void CalculateSentenceList()
	{
		var tokens = Regex.Split(message, @"([!?.,;""])|(\\c)");

		var currentSentence = string.Empty;
		var hasEndingMark = false;

		for (var i = 0; i < tokens.Length; i++)
		{
			var token = tokens[i];
			
			if (token.Trim().Length > 0)
			{
				if (token.Length == 1)
					currentSentence += token;
				else
				{
					if (hasEndingMark == true)
					{
						currentSentence = currentSentence.Replace("\\c", Environment.NewLine);
						sentenceList.Add(currentSentence); // Break the sentences at marks
						currentSentence = token;
					}
					else
						currentSentence += token;

					hasEndingMark = true;
				}
			}
		}

		currentSentence = currentSentence.Replace("\\c", Environment.NewLine);
		sentenceList.Add(currentSentence); // Break the sentences at marks
	}

	/// <summary>
	/// Shows the whole message in its original color and stops the fade; it does nothing once the
	/// last sentence has finished by itself.
	/// </summary>
	public void End()
	{
		if (hasEnded == false)
		{
			text.text = RetrieveMessage(message.Replace("\\c", Environment.NewLine), originalColor);
			StopAllCoroutines();
		}
	}

	void Update()
	{
		if (canUpdate == false)
			return;

		if (Input.GetMouseButtonDown(0))
		{
			End();

			if (OnEnd != null)
				OnEnd.Invoke();
		}

		if (PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetButtonDown(InputController.ButtonName.Action1))
		{
			End();

			if (OnEnd != null)
				OnEnd.Invoke();
			return;
		}
	}

	private void StartCurrentFade()
	{
		var currentSentenceLength = sentenceList[currentSentenceIndex].Length;
		currentAlpha = 0;
		// A fade takes length × 0.0005 seconds of frame time: a 40-character sentence gets speed
		// 50 and is fully shown after 0.02 s, so the 0.5 s wait dominates.
		currentFadeSpeed = 1.0f / (currentSentenceLength * 0.0005f);

		StartCoroutine(UpdateAnimation());
	}

	private IEnumerator UpdateAnimation()
	{
		yield return new WaitForSeconds(0.5f);
		canUpdate = true;

		while (currentAlpha < 1.0f)
		{
			currentAlpha += Time.deltaTime * currentFadeSpeed;
			currentAlpha = Mathf.Clamp01(currentAlpha);

			// Build message
			var message = string.Empty;
			var currentFadeColor = ColorX.SetAlpha(originalColor, currentAlpha);
			var invisibleColor = ColorX.SetAlpha(originalColor, 0);

			// Later sentences are written at alpha 0, so they take their space from the start and
			// the text wraps the same as they appear.
			for (var i = 0; i < sentenceList.Count; i++)
			{
				if (i < currentSentenceIndex)
					message += RetrieveMessage(sentenceList[i], originalColor);
				else if (i == currentSentenceIndex)
					message += RetrieveMessage(sentenceList[i], currentFadeColor);
				else
					message += RetrieveMessage(sentenceList[i], invisibleColor);
			}
			text.text = message;

			yield return new WaitForSeconds(Time.deltaTime);
		}

		// Are we at the last sentence
		if (currentSentenceIndex == sentenceList.Count - 1)
		{
			hasEnded = true;
			if (OnEnd != null)
				OnEnd.Invoke();
		}
		else
		{
			currentSentenceIndex++;
			StartCurrentFade();
		}
	}

	private string RetrieveMessage(string sentence, Color color)
	{
		return "<#" + ColorX.ColorToHex(color) + ">" + sentence + "</color>";
	}
}
