// Stand-in for Unity's UI event system (UnityEngine.EventSystems): the event data passed to handlers and the input module base.
namespace UnityEngine.EventSystems {
	public class BaseEventData {
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData {
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public abstract class BaseInputModule : UIBehaviour {
		public virtual bool IsPointerOverGameObject(int pointerId) { return false; }
	}
}
