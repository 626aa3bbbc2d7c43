/*
 * Plays robot taunts. Speak takes a line and clip from the robot's aggressive or casual list,
 * spawns a speech bubble under this object and starts the speaking animation. The bubble's end
 * event stops that animation. Any taunt broadcast on RBMessageBus closes the current bubble, and
 * so does UpdateFlip.
 */
using System;
using UnityEngine;

public class RBRobotTauntSpeech : MonoBehaviour
{
	private RRobot robot;

	private RRobotAnimator robotAnimator;

	private SpeechBubble speechBubble;

	public void Init(RRobot robot, RRobotAnimator robotAnimator)
	{
		this.robot = robot;
		this.robotAnimator = robotAnimator;
		// Removing the handler first stops repeated Init calls from registering it twice.
		RBMessageBus.OnSpeakTaunt -= OnSpeakTaunt;
		RBMessageBus.OnSpeakTaunt += OnSpeakTaunt;
	}

	public void Speak(bool isAggressive, int index, bool isFlipped, GameObject speechPrefab)
	{
		AudioClip audioClip;
		string text;
		if (isAggressive)
		{
			// An empty list means nothing is said. A non-empty list still needs index to be within
			// range, or indexing throws.
			if (robot.aggressiveClipList.Count == 0)
			{
				return;
			}
			audioClip = robot.aggressiveClipList[index].audio;
			text = robot.aggressiveClipList[index].text;
		}
		else
		{
			if (robot.casualClipList.Count == 0)
			{
				return;
			}
			audioClip = robot.casualClipList[index].audio;
			text = robot.casualClipList[index].text;
		}
		speechBubble = UnityEngine.Object.Instantiate(speechPrefab).GetComponent<SpeechBubble>();
		// The bubble graphic shows only for variant characters whose variantIndex is not 4. Text
		// and audio are passed either way.
		bool showBubble = robot.Character.isVariant && robot.Character.variantIndex != 4;
		speechBubble.Init(text, audioClip, isFlipped, showBubble);
		// Removing before adding keeps a single OnSpeechEnd registration on the bubble.
		speechBubble.OnEnd -= OnSpeechEnd;
		speechBubble.OnEnd += OnSpeechEnd;
		speechBubble.transform.SetParent(base.transform);
		speechBubble.transform.position = base.transform.position;
		robotAnimator.Speak();
	}

	public void UpdateFlip()
	{
		// A running bubble is not reoriented when the robot flips; it is closed instead.
		CancelSpeak();
	}

	private void OnSpeakTaunt()
	{
		CancelSpeak();
	}

	private void OnDestroy()
	{
		RBMessageBus.OnSpeakTaunt -= OnSpeakTaunt;
	}

	private void OnSpeechEnd()
	{
		speechBubble.OnEnd -= OnSpeechEnd;
		robotAnimator.EndSpeak();
	}

	public void CancelSpeak()
	{
		// Only the most recently spawned bubble is tracked, so only that bubble is closed.
		if (speechBubble != null)
		{
			speechBubble.Close();
		}
	}
}
