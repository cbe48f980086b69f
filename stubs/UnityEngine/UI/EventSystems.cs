/* Stand-in for the Unity engine: the uGUI event system's types. The pointer handler interfaces,
 * the event data the host passes to them, EventTrigger (calls the entries of its triggers list
 * for the pointer events it receives) and EventSystem (the current one).
 * Nothing raycasts: the host calls the handlers of the object it clicks. */
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems {

	public interface IPointerDownHandler {
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler {
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IPointerClickHandler {
		void OnPointerClick(PointerEventData eventData);
	}

	/* Base of the uGUI components: a MonoBehaviour. */
	public abstract class UIBehaviour : MonoBehaviour {
		public virtual bool IsActive() {
			return isActiveAndEnabled;
		}
	}

	public class BaseEventData {
		public BaseEventData(EventSystem eventSystem) {
		}
	}

	public class PointerEventData : BaseEventData {
		public enum InputButton {
			Left = 0
		}

		public PointerEventData(EventSystem eventSystem) : base(eventSystem) {
		}

		public InputButton button { get; set; } = InputButton.Left;
	}

	public enum EventTriggerType {
		PointerDown,
		PointerUp,
		PointerClick
	}

	/* Calls the callbacks of its entries for the pointer events the object receives. A clone made
	 * by Instantiate starts with an empty triggers list. */
	public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler {
		[Serializable]
		public class TriggerEvent : UnityEvent<BaseEventData> {
		}

		[Serializable]
		public class Entry {
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		[NonSerialized] List<Entry> entries = new List<Entry>();

		public List<Entry> triggers {
			get { return entries; }
			set { entries = value; }
		}

		void Execute(EventTriggerType id, BaseEventData eventData) {
			foreach (Entry entry in entries.ToArray()) {
				if (entry.eventID == id && entry.callback != null) {
					entry.callback.Invoke(eventData);
				}
			}
		}

		public virtual void OnPointerDown(PointerEventData eventData) {
			Execute(EventTriggerType.PointerDown, eventData);
		}

		public virtual void OnPointerUp(PointerEventData eventData) {
			Execute(EventTriggerType.PointerUp, eventData);
		}

		public virtual void OnPointerClick(PointerEventData eventData) {
			Execute(EventTriggerType.PointerClick, eventData);
		}
	}

	/* The scene's event system: the last one enabled is current. */
	public class EventSystem : UIBehaviour {
		static EventSystem() {
			Engine.Resetting += () => current = null;
		}

		public static EventSystem current { get; set; }

		void OnEnable() {
			current = this;
		}

		void OnDisable() {
			if (current == this) {
				current = null;
			}
		}
	}
}
