/* Stand-in for the Unity engine: UnityEvent and UnityEvent<T0>, lists of listeners that Invoke
 * calls in the order they were added. Only run-time listeners exist (there is no inspector);
 * an exception in a listener goes on to Invoke's caller, as in Unity. */
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {

	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase {
		[NonSerialized] internal readonly List<Delegate> listeners = new List<Delegate>();

		internal void AddDelegate(Delegate call) {
			if (call != null) {
				listeners.Add(call);
			}
		}

		// Removes the last listener equal to call (same method and target), as a delegate -= does.
		internal void RemoveDelegate(Delegate call) {
			int index = listeners.LastIndexOf(call);
			if (index >= 0) {
				listeners.RemoveAt(index);
			}
		}

		internal void InvokeAll(Action<Delegate> invoke) {
			foreach (Delegate call in listeners.ToArray()) {
				invoke(call);
			}
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase {
		public void AddListener(UnityAction call) {
			AddDelegate(call);
		}

		public void RemoveListener(UnityAction call) {
			RemoveDelegate(call);
		}

		public void Invoke() {
			InvokeAll(call => ((UnityAction)call)());
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase {
		public void AddListener(UnityAction<T0> call) {
			AddDelegate(call);
		}

		public void Invoke(T0 arg0) {
			InvokeAll(call => ((UnityAction<T0>)call)(arg0));
		}
	}
}
