/*
 * Wraps a Unity UI Button with a click sound and C# events for clicks, pointer hover and gamepad
 * selection. Unity's event interfaces call the On* handlers, which raise the matching event first
 * and then a virtual hook for subclasses. Clicks come through onButtonClick, which plays the
 * shared click sound unless that one click was marked silent, then raises OnClick.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CustomUI {
	/// <summary>
	/// Button component.
	/// </summary>

	public class UIButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
		public AudioClip clickAudio;
		public float clickAudioLevel;
	
        Button _button;
		Text buttonText;
        bool hasText = true;
        bool suppressAudio = false;

		public bool isActive {get; protected set;}
		
		/// <summary>
		/// Raises the click event.
		/// </summary>
        public event System.Action OnClick;
        public event System.Action OnGamepadSelect;
        public event System.Action OnGamepadDeselect;
        public event System.Action OnMouseOver;
        public event System.Action OnMouseOut;

		protected virtual void Awake() {
            this.isActive = true;
        	// Click sound and level come from the shared audio database; onButtonClick reads them
        	// again on each click.
        	this.clickAudio = MonoSingleton<GeneralAudioDatabase>.Instance.Click;
   			this.clickAudioLevel = MonoSingleton<GeneralAudioDatabase>.Instance.ClickLevel;
		}
	
		protected virtual void OnDestroy() {

		}

        public void SetText(string text)
        {
            if (buttonText == null)
            {
                // Looked up once and cached; includes inactive children and takes the first Text
                // found.
                Text[] textComponents = GetComponentsInChildren<Text>(true);

                if (textComponents.Length == 0) // we have no TextMesh on us
                    return;

                // An empty string on the first call leaves nothing cached, so the error below is
                // logged.
                if (text.Length > 0)
                    buttonText = textComponents[0];
            }

            if (buttonText == null)
            {
                Debug.LogError("GAMEOBJECT '" + name + "' HAS NO TEXT COMPONENT BUT YOU ARE TRYING TO SET ITS TEXT.");
                return;
            }

            buttonText.text = text;
        }

		public virtual void SetButtonActive(bool isActive) {
			this.isActive = isActive;
			// isActive mirrors the Button's interactable flag.
			this.button.interactable = isActive;
		}

		public void onButtonClick() {
		    this.clickAudio = MonoSingleton<GeneralAudioDatabase>.Instance.Click;
		    this.clickAudioLevel = MonoSingleton<GeneralAudioDatabase>.Instance.ClickLevel;

			if(!suppressAudio && clickAudio != null) {
				MonoSingleton<AudioManager>.Instance.PlaySFX(clickAudio, clickAudioLevel);
			}

			// The silent flag covers one click only; the next click plays sound again.
			suppressAudio = false;
	
			if (OnClick!=null) OnClick();
		}

        public void onButtonClick(bool suppressAudio) {
            this.suppressAudio = suppressAudio;
            onButtonClick();
        }

        public void OnPointerEnter(PointerEventData eventData) {
	        if (OnMouseOver!=null) OnMouseOver();
	        OnEnter();
        }

        public void OnPointerExit(PointerEventData eventData) {
            if (OnMouseOut != null) OnMouseOut();
            // Outside gamepad mode, moving the pointer off the button drops the EventSystem
            // selection.
            if (!PersistentMonoSingleton<UIInputManager>.Instance.IsGamepadInputMode) {
                EventSystem.current.SetSelectedGameObject(null);
            }
            OnExit();
        }

        public void OnSelect(BaseEventData eventData) {
	        if (OnGamepadSelect!=null) OnGamepadSelect();
	        OnSelect();
        }

        public void OnDeselect(BaseEventData eventData) {
	        if (OnGamepadDeselect!=null) OnGamepadDeselect();
            OnDeselect();
        }

        public virtual void OnEnter() {

        }

        public virtual void OnExit() {

        }

        public virtual void OnSelect() {

        }

        public virtual void OnDeselect() {

        }


        public UnityEngine.UI.Button button {
            get {
                // Fetched from the same GameObject on first use.
                if (_button == null)
                    _button = GetComponent<UnityEngine.UI.Button>();
                return _button;
            }
            set {
                if (_button == null)
                    _button = GetComponent<UnityEngine.UI.Button>();

                _button = value;
            }
        }


        public void clearButtonClick() {
            // Removes every OnClick subscriber at once, including ones added by subclasses.
            OnClick = null;
        }



	}
}
