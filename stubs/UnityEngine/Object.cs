/* Stand-in for the Unity engine: the base of every engine object, with Unity's fake null
 * (an object compares equal to null once destroyed), Destroy at the end of the frame,
 * Instantiate as a deep clone and the FindObjectOfType searches. */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {
		static int nextInstanceId = 1;

		internal bool destroyed;
		internal readonly int instanceId = nextInstanceId++;
		string objectName = "";

		public virtual string name {
			get { return objectName; }
			set { objectName = value ?? ""; }
		}

		public HideFlags hideFlags { get; set; }

		public override string ToString() {
			return name + " (" + GetType().FullName + ")";
		}

		public override int GetHashCode() {
			return instanceId;
		}

		public override bool Equals(object other) {
			Object o = other as Object;
			if (o == null && other != null && !(other is Object)) {
				return false;
			}
			return this == o;
		}

		internal static bool IsNull(Object o) {
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b) {
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull) {
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool(Object o) {
			return !IsNull(o);
		}

		public static void Destroy(Object obj) {
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t) {
			if (IsNull(obj)) {
				return;
			}
			Engine.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj) {
			if (IsNull(obj)) {
				return;
			}
			Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go == null) {
				return;
			}
			if (go.transform.parent != null) {
				Debug.LogWarning("DontDestroyOnLoad: '" + go.name + "' has a parent; only a root object is kept across a load.");
				return;
			}
			go.keptOnLoad = true;
		}

		// Called on a copy just made by Instantiate; engine objects copy their own state here.
		internal virtual void CopyFrom(Object original) {
		}

		public static Object Instantiate(Object original) {
			return Cloner.Clone(original, null, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Cloner.Clone(original, position, rotation, null);
		}

		public static Object Instantiate(Object original, Transform parent) {
			return Cloner.Clone(original, null, null, parent);
		}

		public static T Instantiate<T>(T original) where T : Object {
			return (T)Instantiate((Object)original);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			return (T)Instantiate((Object)original, position, rotation);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object {
			return (T)Instantiate((Object)original, parent);
		}

		public static Object FindObjectOfType(Type type) {
			return FindObjectsOfType(type).FirstOrDefault();
		}

		public static T FindObjectOfType<T>() where T : Object {
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object[] FindObjectsOfType(Type type) {
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.LiveObjects()) {
				if (!go.activeInHierarchy) {
					continue;
				}
				if (type.IsAssignableFrom(typeof(GameObject))) {
					found.Add(go);
				}
				foreach (Component c in go.components) {
					if (type.IsInstanceOfType(c) && !IsNull(c)) {
						found.Add(c);
					}
				}
			}
			return found.ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		}
	}

	public enum HideFlags {
		/// <summary>
		/// HideAndDontSave is 1 in this stub, unlike Unity, where it is 61, a combination of
		/// several other flags.
		/// </summary>
		HideAndDontSave = 1
	}
}
