/* Stand-in for the Unity engine: Component, the part of a GameObject, and Behaviour, a component
 * that can be enabled and disabled (OnEnable/OnDisable). */
using System;
using System.Collections.Generic;

namespace UnityEngine {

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

		public bool CompareTag(string tag) {
			return ownerObject.CompareTag(tag);
		}

		public Component GetComponent(Type type) {
			return ownerObject.GetComponent(type);
		}

		public T GetComponent<T>() {
			return ownerObject.GetComponent<T>();
		}

		public Component GetComponent(string type) {
			return ownerObject.GetComponent(type);
		}

		public Component[] GetComponents(Type type) {
			return ownerObject.GetComponents(type);
		}

		public T[] GetComponents<T>() {
			return ownerObject.GetComponents<T>();
		}

		public void GetComponents<T>(List<T> results) {
			ownerObject.GetComponents(results);
		}

		public Component GetComponentInChildren(Type type) {
			return ownerObject.GetComponentInChildren(type);
		}

		public T GetComponentInChildren<T>() {
			return ownerObject.GetComponentInChildren<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive) {
			return ownerObject.GetComponentInChildren<T>(includeInactive);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) {
			return ownerObject.GetComponentsInChildren(type, includeInactive);
		}

		public T[] GetComponentsInChildren<T>() {
			return ownerObject.GetComponentsInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			return ownerObject.GetComponentsInChildren<T>(includeInactive);
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) {
			ownerObject.GetComponentsInChildren(includeInactive, results);
		}

		public void GetComponentsInChildren<T>(List<T> results) {
			ownerObject.GetComponentsInChildren(results);
		}

		public Component GetComponentInParent(Type type) {
			return ownerObject.GetComponentInParent(type);
		}

		public T GetComponentInParent<T>() {
			return ownerObject.GetComponentInParent<T>();
		}

		public Component[] GetComponentsInParent(Type type, bool includeInactive = false) {
			return ownerObject.GetComponentsInParent(type, includeInactive);
		}

		public T[] GetComponentsInParent<T>() {
			return ownerObject.GetComponentsInParent<T>();
		}

		public T[] GetComponentsInParent<T>(bool includeInactive) {
			return ownerObject.GetComponentsInParent<T>(includeInactive);
		}

		public void GetComponentsInParent<T>(bool includeInactive, List<T> results) {
			ownerObject.GetComponentsInParent(includeInactive, results);
		}

		public void SendMessage(string methodName) {
			ownerObject.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value) {
			ownerObject.SendMessage(methodName, value);
		}

		public void SendMessage(string methodName, SendMessageOptions options) {
			ownerObject.SendMessage(methodName, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			ownerObject.SendMessage(methodName, value, options);
		}

		public void BroadcastMessage(string methodName) {
			ownerObject.BroadcastMessage(methodName);
		}

		public void BroadcastMessage(string methodName, object parameter) {
			ownerObject.BroadcastMessage(methodName, parameter);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options) {
			ownerObject.BroadcastMessage(methodName, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) {
			ownerObject.BroadcastMessage(methodName, parameter, options);
		}

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			ownerObject.SendMessageUpwards(methodName, value, options);
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options) {
			ownerObject.SendMessageUpwards(methodName, options);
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
