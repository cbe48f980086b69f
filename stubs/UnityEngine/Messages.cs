/* Stand-in for the Unity engine: finds a script's messages (Awake, Update, OnGUI, ...) by name,
 * private ones and those declared in base classes included, and calls them, logging an
 * exception as Unity does and going on. */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	internal static class Messages {
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

		// The most derived method of that name taking argumentCount arguments (-1: 0 or 1).
		internal static MethodInfo Find(Type type, string name, int argumentCount) {
			var key = (type, name, argumentCount);
			if (cache.TryGetValue(key, out MethodInfo found)) {
				return found;
			}
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType) {
				foreach (MethodInfo method in t.GetMethods(Declared)) {
					if (method.Name != name || method.IsGenericMethodDefinition) {
						continue;
					}
					int count = method.GetParameters().Length;
					if (argumentCount == count || (argumentCount == -1 && count <= 1)) {
						found = method;
						break;
					}
				}
				if (found != null) {
					break;
				}
			}
			cache[key] = found;
			return found;
		}

		// Calls the message on the script; false if the script has no such method.
		internal static bool Send(MonoBehaviour target, string name, params object[] arguments) {
			MethodInfo method = Find(target.GetType(), name, arguments.Length);
			if (method == null) {
				return false;
			}
			Call(target, method, arguments);
			return true;
		}

		static void Call(MonoBehaviour target, MethodInfo method, object[] arguments) {
			try {
				object result = method.Invoke(target, arguments.Length == 0 ? null : arguments);
				if (result is IEnumerator routine && target.gameObject != null && target.gameObject.activeInHierarchy) {
					target.StartCoroutine(routine);
				}
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException ?? e, target);
			} catch (ArgumentException e) {
				Debug.LogException(e, target);
			}
		}

		// SendMessage: every script of the object with a method of that name hears it.
		internal static bool SendToObject(GameObject go, string name, object value) {
			bool received = false;
			foreach (Component component in go.components.ToArray()) {
				if (!(component is MonoBehaviour target) || Object.IsNull(target)) {
					continue;
				}
				MethodInfo method = Find(target.GetType(), name, -1);
				if (method == null) {
					continue;
				}
				received = true;
				Call(target, method, method.GetParameters().Length == 0 ? new object[0] : new[] { value });
			}
			return received;
		}
	}
}
