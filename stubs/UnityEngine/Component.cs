/* Stand-in for the Unity engine: Component, the part of a GameObject, and Behaviour, a component
 * that can be enabled and disabled (OnEnable/OnDisable). */

namespace UnityEngine {

	/// <summary>
	/// Component hands every lookup, message, name and tag to the GameObject in ownerObject;
	/// Behaviour keeps its own enabled flag and reports each real change to Engine.EnabledChanged.
	/// </summary>
	public class Component : Object {
		internal GameObject ownerObject;
		internal bool awakened;

		public GameObject gameObject {
			get { return ownerObject; }
		}

		public Transform transform {
			get { return ownerObject?.transform; }
		}

		public override string name {
			get { return ownerObject != null ? ownerObject.name : base.name; }
			set {
				if (ownerObject != null) {
					ownerObject.name = value;
				} else {
					base.name = value;
				}
			}
		}

		public string tag {
			get { return ownerObject.tag; }
			set { ownerObject.tag = value; }
		}

		public T GetComponent<T>() {
			return ownerObject.GetComponent<T>();
		}

		public T[] GetComponents<T>() {
			return ownerObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>() {
			return ownerObject.GetComponentInChildren<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive) {
			return ownerObject.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>() {
			return ownerObject.GetComponentsInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			return ownerObject.GetComponentsInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>() {
			return ownerObject.GetComponentInParent<T>();
		}

		public void SendMessage(string methodName, SendMessageOptions options) {
			ownerObject.SendMessage(methodName, options);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options) {
			ownerObject.BroadcastMessage(methodName, options);
		}
	}

	public class Behaviour : Component {
		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) {
					return;
				}
				isEnabled = value;
				Engine.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled {
			get { return isEnabled && ownerObject != null && ownerObject.activeInHierarchy; }
		}
	}
}
