/*
 * Shows one arena dialogue line spoken by a robot. It sets the robot's name, swaps the placeholder
 * model for an instance of the given versus prefab, puts the player's robot name into the message
 * and plays it through the narrated label. When the narration ends, the handler unsubscribes
 * itself and runs the caller's callback.
 */
using UnityEngine;
using TMPro;

using System;

public class RMArenaDialogueUI_Robot : MonoBehaviour
{
	public GameObject robotGameObject;
	public TextMeshProUGUI robotNameLabel;
	public NarratedMessage messageLabel;
	
	//------------------------------------------------------------
	
	private Action onEndAction;
	
	//------------------------------------------------------------

	public void ShowMessage(string userRobotName, string robotName, string message, GameObject vsPrefab, Action onEndAction)
	{
		this.onEndAction = onEndAction;
		
		robotNameLabel.text = robotName.ToUpper();
		
		// The field now holds the new instance, so a later call uses it as the placeholder and
		// replaces it in turn.
		robotGameObject = CreateUIVSRobot(robotGameObject, vsPrefab);
		
		// Every #robotName becomes the player's robot name; for example, Hi #robotName with Bolt
		// gives Hi Bolt.
		string adaptedMessage = message.Replace("#robotName", userRobotName);	
		messageLabel.Init(adaptedMessage, false);
		messageLabel.OnEnd += HandleOnMessageEnd;
	}
	
	public static GameObject CreateUIVSRobot(GameObject uiRobotPlaceHolder, GameObject uiRobotPrefab)
	{
		GameObject robot = (GameObject)GameObject.Instantiate(uiRobotPrefab);
		// The new robot takes the placeholder's parent and rotation but is placed at the local
		// origin with unit scale, rather than copying the placeholder's position or scale.
		robot.transform.SetParent(uiRobotPlaceHolder.transform.parent);
		
		robot.transform.localPosition = Vector3.zero;
		robot.transform.localRotation = uiRobotPlaceHolder.transform.localRotation;
		robot.transform.localScale = Vector3.one;

		GameObject.Destroy(uiRobotPlaceHolder);
		
		return robot;
	}
	
	//------------------------------------------------------------
	
	private void HandleOnMessageEnd()
	{
		// Unsubscribing first means the next ShowMessage registers a single fresh handler instead
		// of stacking handlers.
		messageLabel.OnEnd -= HandleOnMessageEnd;
		
		if (onEndAction != null)
		{
			onEndAction();
		}
	}
}
