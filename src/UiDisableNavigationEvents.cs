/*
 * On Awake, stops the current event system from sending navigation events and clears its
 * selection; without an event system it does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UiDisableNavigationEvents : MonoBehaviour
{
	private void Awake()
	{
		EventSystem currentEventSystem = EventSystem.current;
		if (currentEventSystem == null) return;
		currentEventSystem.sendNavigationEvents = false; ;
		currentEventSystem.SetSelectedGameObject(null);
	}
}
