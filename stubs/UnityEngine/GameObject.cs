/* Stand-in for the Unity engine: GameObject, the holder of components, with activation
 * (OnEnable/OnDisable), tags and layers, the Find searches and SendMessage/BroadcastMessage. */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public partial class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool keptOnLoad;
		internal bool isAsset;
		// Types whose required components are being added, so that two that require each other end.
		readonly HashSet<Type> addingTypes = new HashSet<Type>();
		bool activeFlag = true;
		Transform ownTransform;

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) : this(name, new Type[0]) {
		}

		public GameObject(string name, params Type[] components) {
			this.name = name;
			tag = "Untagged";
			bool rect = components.Any(t => typeof(RectTransform).IsAssignableFrom(t));
			ownTransform = rect ? new RectTransform() : new Transform();
			Attach(ownTransform);
			Engine.Register(this);
			foreach (Type type in components) {
				if (!typeof(Transform).IsAssignableFrom(type)) {
					AddComponent(type);
				}
			}
		}

		public Transform transform {
			get { return ownTransform; }
		}

		/// <summary>
		/// Any string is accepted as a tag here, while Unity rejects a tag that is not defined in
		/// the project's tag list.
		/// </summary>
		public string tag { get; set; }

		/// <summary>
		/// Any int is stored here, while Unity accepts only layers 0 to 31 and logs an error for
		/// others.
		/// </summary>
		public int layer { get; set; }

		public bool activeSelf {
			get { return activeFlag; }
		}

		public bool activeInHierarchy {
			get {
				if (destroyed || !activeFlag) {
					return false;
				}
				Transform parent = ownTransform.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		public bool active {
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public bool CompareTag(string tag) {
			return this.tag == tag;
		}

		public void SetActive(bool value) {
			if (activeFlag == value) {
				return;
			}
			List<GameObject> before = Engine.ActiveSubtree(this);
			activeFlag = value;
			Engine.ActivationChanged(this, before);
		}

		internal void Attach(Component component) {
			component.ownerObject = this;
			components.Add(component);
		}

		internal void ReplaceTransform(Transform replacement) {
			Transform old = ownTransform;
			replacement.ownerObject = this;
			replacement.CopyFrom(old);
			replacement.TakeHierarchyOf(old);
			components[components.IndexOf(old)] = replacement;
			ownTransform = replacement;
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType) {
			addingTypes.Add(componentType);
			try {
				foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true)) {
					Type needed = require.componentType;
					if (needed != null && !needed.IsAbstract && !addingTypes.Contains(needed) && GetComponent(needed) == null) {
						AddComponent(needed);
					}
				}
			} finally {
				addingTypes.Remove(componentType);
			}
			if (typeof(Transform).IsAssignableFrom(componentType)) {
				if (componentType == typeof(RectTransform) && !(ownTransform is RectTransform)) {
					ReplaceTransform(new RectTransform());
				}
				return ownTransform;
			}
			Component component = (Component)Activator.CreateInstance(componentType, true);
			Attach(component);
			Engine.ComponentAdded(component);
			return component;
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components) {
				if (type.IsInstanceOfType(c) && !IsNull(c)) {
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>() {
			object found = GetComponent(typeof(T));
			return found == null ? default(T) : (T)found;
		}

		public Component[] GetComponents(Type type) {
			return components.Where(c => type.IsInstanceOfType(c) && !IsNull(c)).ToArray();
		}

		public T[] GetComponents<T>() {
			return GetComponents(typeof(T)).Cast<T>().ToArray();
		}

		public Component GetComponentInChildren(Type type, bool includeInactive) {
			return GetComponentsInChildren(type, includeInactive).FirstOrDefault();
		}

		public T GetComponentInChildren<T>() {
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive) {
			object found = GetComponentInChildren(typeof(T), includeInactive);
			return found == null ? default(T) : (T)found;
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) {
			List<Component> found = new List<Component>();
			CollectInChildren(this, type, includeInactive, found);
			return found.ToArray();
		}

		static void CollectInChildren(GameObject go, Type type, bool includeInactive, List<Component> found) {
			if (!includeInactive && !go.activeInHierarchy && !go.isAsset) {
				return;
			}
			if (!includeInactive && go.isAsset && !go.activeSelf) {
				return;
			}
			found.AddRange(go.GetComponents(type));
			foreach (Transform child in go.ownTransform.children.ToArray()) {
				CollectInChildren(child.gameObject, type, includeInactive, found);
			}
		}

		public T[] GetComponentsInChildren<T>() {
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) {
			results.Clear();
			results.AddRange(GetComponentsInChildren<T>(includeInactive));
		}

		public Component GetComponentInParent(Type type) {
			return GetComponentsInParent(type, false).FirstOrDefault();
		}

		public T GetComponentInParent<T>() {
			object found = GetComponentInParent(typeof(T));
			return found == null ? default(T) : (T)found;
		}

		public Component[] GetComponentsInParent(Type type, bool includeInactive = false) {
			List<Component> found = new List<Component>();
			for (Transform t = ownTransform; t != null; t = t.parent) {
				if (includeInactive || t.gameObject.activeInHierarchy || t.gameObject.isAsset) {
					found.AddRange(t.gameObject.GetComponents(type));
				}
			}
			return found.ToArray();
		}

		public T[] GetComponentsInParent<T>(bool includeInactive) {
			return GetComponentsInParent(typeof(T), includeInactive).Cast<T>().ToArray();
		}

		public void SendMessage(string methodName) {
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options) {
			SendMessage(methodName, null, options);
		}

		// As in Unity, an inactive object gets no message.
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			bool received = activeInHierarchy && Messages.SendToObject(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage: nothing on '" + name + "' took " + methodName);
			}
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options) {
			BroadcastMessage(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) {
			bool received = false;
			foreach (Transform t in Engine.Subtree(ownTransform)) {
				if (t.gameObject.activeInHierarchy) {
					received |= Messages.SendToObject(t.gameObject, methodName, parameter);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("BroadcastMessage: nothing under '" + name + "' took " + methodName);
			}
		}

		public static GameObject Find(string name) {
			if (name.Contains("/")) {
				string path = name.TrimStart('/');
				string first = path.Split('/')[0];
				foreach (GameObject root in Engine.LiveObjects().Where(g => g.transform.parent == null && g.name == first && g.activeInHierarchy)) {
					Transform found = path == first ? root.transform : root.transform.Find(path.Substring(first.Length + 1));
					if (found != null && found.gameObject.activeInHierarchy) {
						return found.gameObject;
					}
				}
				return null;
			}
			return Engine.LiveObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		/// <summary>
		/// A tag that is not defined gives an empty array here, while Unity throws a
		/// UnityException.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Engine.LiveObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}

	public enum SendMessageOptions {
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}
}
