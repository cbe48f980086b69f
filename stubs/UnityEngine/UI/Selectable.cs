/* Stand-in for the Unity engine: the uGUI controls Selectable, Button and Toggle. A click that
 * the host passes to OnPointerClick invokes Button.onClick or flips Toggle.isOn, when the control
 * is active and interactable; setting isOn to a new value invokes onValueChanged. A clone made by
 * Instantiate starts with no listeners (only run-time listeners exist here). */
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {

	public class Selectable : UIBehaviour {
		public bool interactable { get; set; } = true;

		public virtual bool IsInteractable() {
			return interactable;
		}
	}

	public class Button : Selectable, IPointerClickHandler {
		[Serializable]
		public class ButtonClickedEvent : UnityEvent {
		}

		[NonSerialized] ButtonClickedEvent clicked = new ButtonClickedEvent();

		public ButtonClickedEvent onClick {
			get { return clicked; }
			set { clicked = value; }
		}

		public virtual void OnPointerClick(PointerEventData eventData) {
			if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable()) {
				return;
			}
			clicked.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler {
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> {
		}

		[NonSerialized] public ToggleEvent onValueChanged = new ToggleEvent();

		bool on = true;

		public bool isOn {
			get { return on; }
			set {
				if (on == value) {
					return;
				}
				on = value;
				onValueChanged.Invoke(value);
			}
		}

		public virtual void OnPointerClick(PointerEventData eventData) {
			if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable()) {
				return;
			}
			isOn = !isOn;
		}
	}
}
