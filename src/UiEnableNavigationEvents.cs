/*
 * On Awake, turns navigation events back on for the current event system if one exists, leaving
 * the selection as it is.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UiEnableNavigationEvents : MonoBehaviour
{
	private void Awake()
	{
		EventSystem currentEventSystem = EventSystem.current;
		if (currentEventSystem == null) return;
		currentEventSystem.sendNavigationEvents = true;
	}
}
