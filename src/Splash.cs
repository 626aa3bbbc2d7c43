/*
 * Cycles through four localized splash messages, fading each in and out over 1.92 seconds, then
 * switches to the title menu. A click or the Action1 button switches at once. Each message's
 * coroutine raises OnMessageFadeEnd, and its handler advances the index and starts the next fade.
 * hasLoadedScene ensures that only one state change is requested.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Splash : MonoBehaviour
{
	private const float seconds = 1.92f;

	private const float fadeTime = 0.2f;

	public TextMeshProUGUI message;

	private int currentMessageIndex;

	private List<string> messageList;

	public RSScene splashScene;

	private bool hasLoadedScene;

	private event Action OnMessageFadeEnd;

	private void Awake()
	{
		currentMessageIndex = 0;
		messageList = new List<string>();
		messageList.Add(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_splash_text1"));
		messageList.Add(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_splash_text2"));
		messageList.Add(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_splash_text3"));
		messageList.Add(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_splash_text4"));
		hasLoadedScene = false;
		message.text = messageList[currentMessageIndex];
		OnMessageFadeEnd += OnMessageEnd;
		StartCoroutine(UpdateMessageFade());
	}

	private void Update()
	{
		if (!hasLoadedScene && (Input.GetMouseButtonDown(0) || PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetActionDown(InputController.ButtonName.Action1)))
		{
			hasLoadedScene = true;
			splashScene.game.StateMachine.ChangeState("RTitleMenuState");
		}
	}

	private void OnMessageEnd()
	{
		// Removing and re-adding the handler for each message keeps a single subscription, so each
		// fade end advances the index only once.
		OnMessageFadeEnd -= OnMessageEnd;
		currentMessageIndex++;
		if (currentMessageIndex < messageList.Count)
		{
			message.text = messageList[currentMessageIndex];
			OnMessageFadeEnd += OnMessageEnd;
			StartCoroutine(UpdateMessageFade());
		}
		else
		{
			// Reached after the last message; a skip that already changed state stops it here.
			if (!hasLoadedScene)
			{
				hasLoadedScene = true;
				splashScene.game.StateMachine.ChangeState("RTitleMenuState");
			}
		}
	}

	private IEnumerator UpdateMessageFade()
	{
		float time = 0f;
		float alpha = 0f;
		while (time < seconds)
		{
			bool isFadeIn = time < fadeTime;
			time += Time.deltaTime;
			// isFadeIn is judged before time advances. Alpha rises as time/0.2 over the first 0.2
			// seconds, then follows (1.92 - time)/0.2. For example, it is 0.5 at time 1.82 and 0
			// at 1.92.
			alpha = ((!isFadeIn) ? ((seconds - time) / fadeTime) : (time / fadeTime));
			message.color = new Color(message.color.r, message.color.g, message.color.b, alpha);
			yield return new WaitForSeconds(Time.deltaTime);
		}
		if (this.OnMessageFadeEnd != null)
		{
			this.OnMessageFadeEnd();
		}
	}
}
