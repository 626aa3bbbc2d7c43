// Stand-in for Unity's UI event system (UnityEngine.EventSystems): EventSystem holds the selected object and, as
// Unity does, calls IDeselectHandler on the old selection and ISelectHandler on the new. The first enabled
// EventSystem is the current one. Pointers go through the input module on the same object (none: no pointer).
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems {
	public class EventSystem : UIBehaviour {
		static readonly List<EventSystem> systems = new List<EventSystem>();
		GameObject selected;
		bool selecting;

		public bool sendNavigationEvents = true;

		public static EventSystem current { get { return systems.Count > 0 ? systems[0] : null; } }

		public GameObject currentSelectedGameObject { get { return selected; } }

		public BaseInputModule currentInputModule { get { return GetComponent<BaseInputModule>(); } }

		void OnEnable() { systems.Add(this); }

		void OnDisable() { systems.Remove(this); }

		public void SetSelectedGameObject(GameObject selected) {
			if (selecting) {
				Debug.LogError("Attempting to select " + selected + "while already selecting an object.");
				return;
			}
			if (selected == this.selected) return;
			selecting = true;
			BaseEventData data = new BaseEventData(this);
			Send<IDeselectHandler>(this.selected, h => h.OnDeselect(data));
			this.selected = selected;
			Send<ISelectHandler>(selected, h => h.OnSelect(data));
			selecting = false;
		}

		// Left mouse pointer (-1), as Unity.
		public bool IsPointerOverGameObject() { return IsPointerOverGameObject(-1); }

		public bool IsPointerOverGameObject(int pointerId) {
			BaseInputModule module = currentInputModule;
			return module != null && module.IsPointerOverGameObject(pointerId);
		}

		// Every handler among the target's components, Behaviours only when active and enabled.
		static void Send<T>(GameObject target, Action<T> call) where T : class, IEventSystemHandler {
			if (target == null) return;
			foreach (Component c in target.components.ToArray()) {
				T handler = c as T;
				Behaviour b = c as Behaviour;
				if (handler != null && (b == null || b.isActiveAndEnabled)) call(handler);
			}
		}
	}
}
