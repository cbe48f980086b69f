/* Stand-in for the Unity engine: the uGUI event system's types. The pointer handler interfaces,
 * the event data the host passes to them, EventTrigger (calls the entries of its triggers list
 * for the pointer events it receives) and EventSystem (the current one and the selected object).
 * Nothing raycasts: the host calls the handlers of the object it clicks. */
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems {

	public interface IEventSystemHandler {
	}

	public interface IPointerEnterHandler : IEventSystemHandler {
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IPointerExitHandler : IEventSystemHandler {
		void OnPointerExit(PointerEventData eventData);
	}

	public interface IPointerDownHandler : IEventSystemHandler {
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler {
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IPointerClickHandler : IEventSystemHandler {
		void OnPointerClick(PointerEventData eventData);
	}

	/* Base of the uGUI components: a MonoBehaviour. */
	public abstract class UIBehaviour : MonoBehaviour {
		public virtual bool IsActive() {
			return isActiveAndEnabled;
		}
	}

	public class BaseEventData {
		readonly EventSystem system;

		public BaseEventData(EventSystem eventSystem) {
			system = eventSystem;
		}

		public bool used { get; private set; }

		public void Use() {
			used = true;
		}

		public void Reset() {
			used = false;
		}

		public GameObject selectedObject {
			get { return system != null ? system.currentSelectedGameObject : null; }
			set {
				if (system != null) {
					system.SetSelectedGameObject(value, this);
				}
			}
		}
	}

	public class PointerEventData : BaseEventData {
		public enum InputButton {
			Left = 0,
			Right = 1,
			Middle = 2
		}

		public PointerEventData(EventSystem eventSystem) : base(eventSystem) {
		}

		public int pointerId { get; set; } = -1;
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 pressPosition { get; set; }
		public InputButton button { get; set; } = InputButton.Left;
		public int clickCount { get; set; }
		public float clickTime { get; set; }
		public bool dragging { get; set; }
		public GameObject pointerEnter { get; set; }
		public GameObject pointerPress { get; set; }
	}

	public enum EventTriggerType {
		PointerEnter = 0,
		PointerExit = 1,
		PointerDown = 2,
		PointerUp = 3,
		PointerClick = 4,
		Drag = 5,
		Drop = 6,
		Scroll = 7,
		UpdateSelected = 8,
		Select = 9,
		Deselect = 10,
		Move = 11,
		InitializePotentialDrag = 12,
		BeginDrag = 13,
		EndDrag = 14,
		Submit = 15,
		Cancel = 16
	}

	/* Calls the callbacks of its entries for the pointer events the object receives. A clone made
	 * by Instantiate starts with an empty triggers list. */
	public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler {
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

		public virtual void OnPointerEnter(PointerEventData eventData) {
			Execute(EventTriggerType.PointerEnter, eventData);
		}

		public virtual void OnPointerExit(PointerEventData eventData) {
			Execute(EventTriggerType.PointerExit, eventData);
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

	/* The scene's event system: the last one enabled is current; it keeps the selected object. */
	public class EventSystem : UIBehaviour {
		[NonSerialized] GameObject selected;

		static EventSystem() {
			Engine.Resetting += () => current = null;
		}

		public static EventSystem current { get; set; }

		public GameObject currentSelectedGameObject {
			get { return selected; }
		}

		public void SetSelectedGameObject(GameObject selected) {
			this.selected = selected;
		}

		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) {
			this.selected = selected;
		}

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
