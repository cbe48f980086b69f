/* Stand-in for the Unity engine: Instantiate's deep clone of a hierarchy. Each component's
 * serialized fields are copied (for the engine's own components, all their state); references to
 * objects inside the cloned hierarchy are pointed at their clones. */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {

	internal static class Cloner {
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent) {
			if (Object.IsNull(original)) {
				throw new ArgumentException("Instantiate was given no object (null or destroyed).");
			}
			GameObject sourceObject = original as GameObject ?? (original as Component)?.gameObject;
			if (sourceObject == null) {
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<object, object>());
				copy.CopyFrom(original);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<(Component, Component)> pairs = new List<(Component, Component)>();
			GameObject clone = null;
			Engine.Build(() => {
				clone = CloneObject(sourceObject, parent, map, pairs);
				clone.name = sourceObject.name + "(Clone)";
				if (position.HasValue) {
					clone.transform.position = position.Value;
				}
				if (rotation.HasValue) {
					clone.transform.rotation = rotation.Value;
				}
				foreach ((Component from, Component to) in pairs) {
					CopyFields(from, to, map);
				}
			});
			return original is GameObject ? clone : (Object)map[original];
		}

		static GameObject CloneObject(GameObject source, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs) {
			GameObject copy = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.CopyFrom(source.transform);
			if (parent != null) {
				copy.transform.SetParent(parent, false);
			}
			if (!source.activeSelf) {
				copy.SetActive(false);
			}
			foreach (Component component in source.components) {
				if (component is Transform || Object.IsNull(component)) {
					continue;
				}
				Component added = (Component)Activator.CreateInstance(component.GetType(), true);
				copy.Attach(added);
				map[component] = added;
				pairs.Add((component, added));
				Engine.ComponentAdded(added);
			}
			foreach (Transform child in source.transform.children.ToArray()) {
				CloneObject(child.gameObject, copy.transform, map, pairs);
			}
			return copy;
		}

		static bool IsEngineType(Type type) {
			return type.Assembly == typeof(Object).Assembly;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map) {
			for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType) {
				bool engine = IsEngineType(t);
				foreach (FieldInfo field in t.GetFields(Declared)) {
					if (field.IsNotSerialized || field.IsInitOnly && !engine || typeof(Delegate).IsAssignableFrom(field.FieldType)) {
						continue;
					}
					if (!engine && (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null || !Serialized(field.FieldType))) {
						continue;
					}
					field.SetValue(to, CopyValue(field.GetValue(from), map, engine));
				}
			}
			if (from is Object source) {
				((Object)to).CopyFrom(source);
			}
		}

		// Whether Unity keeps a field of this type in a scene or prefab.
		static bool Serialized(Type type) {
			// Arrays are judged by their element type alone, so jagged arrays such as int[][] and
			// multidimensional ones such as int[,] count as serialized here, though Unity does not
			// serialize them.
			if (type.IsArray) {
				return Serialized(type.GetElementType());
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				return Serialized(type.GetGenericArguments()[0]);
			}
			return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
				|| IsEngineType(type) || type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly;
		}

		static object CopyValue(object value, Dictionary<object, object> map, bool shallow) {
			// A null value is kept as it is, so a field of a [Serializable] class that is null
			// stays null in the clone, where Unity's Instantiate gives it a new instance.
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) {
				return value;
			}
			if (value is Object reference) {
				return map.TryGetValue(reference, out object mapped) ? mapped : value;
			}
			if (shallow || value.GetType().IsValueType) {
				return value;
			}
			if (value is Array array) {
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) {
					copy.SetValue(CopyValue(array.GetValue(i), map, false), i);
				}
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType) {
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) {
					copy.Add(CopyValue(item, map, false));
				}
				return copy;
			}
			if (Serialized(value.GetType())) {
				object copy = RuntimeHelpers.GetUninitializedObject(value.GetType());
				// Every instance field of a nested serializable object is copied here, including
				// private fields without SerializeField and readonly ones, while Unity copies only
				// the fields it would serialize.
				foreach (FieldInfo field in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					if (!field.IsNotSerialized) {
						field.SetValue(copy, CopyValue(field.GetValue(value), map, false));
					}
				}
				return copy;
			}
			return value;
		}
	}
}
