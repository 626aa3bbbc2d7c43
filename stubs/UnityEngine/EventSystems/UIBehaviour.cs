// Stand-in for Unity's UI event system (UnityEngine.EventSystems): UIBehaviour, the base of the UI components.
namespace UnityEngine.EventSystems {
	public abstract class UIBehaviour : MonoBehaviour {
	}
}
