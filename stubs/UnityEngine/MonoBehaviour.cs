/* Stand-in for the Unity engine: MonoBehaviour, the base of the game's scripts, with coroutines
 * and Invoke; the player loop (Engine) calls its messages by name. */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		[NonSerialized] internal readonly List<Invocation> invocations = new List<Invocation>();
		[NonSerialized] internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			if (routine == null) {
				throw new NullReferenceException("StartCoroutine was given no routine");
			}
			if (!gameObject.activeInHierarchy) {
				Debug.LogError("StartCoroutine: '" + name + "' is inactive, so no coroutine runs on it");
				return null;
			}
			Coroutine coroutine = new Coroutine(this, routine, null);
			coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		public Coroutine StartCoroutine(string methodName) {
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value) {
			MethodInfo method = Messages.Find(GetType(), methodName, value == null ? 0 : 1);
			if (method == null) {
				Debug.LogError("StartCoroutine: no coroutine method '" + methodName + "' on " + GetType().Name);
				return null;
			}
			IEnumerator routine = (IEnumerator)method.Invoke(this, value == null ? null : new[] { value });
			if (!gameObject.activeInHierarchy) {
				Debug.LogError("StartCoroutine: '" + name + "' is inactive, so no coroutine runs on it");
				return null;
			}
			Coroutine coroutine = new Coroutine(this, routine, methodName);
			coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		public void StopCoroutine(IEnumerator routine) {
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.Runs(routine)) {
					c.Stop();
				}
			}
		}

		public void StopCoroutine(string methodName) {
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.methodName == methodName) {
					c.Stop();
				}
			}
		}

		public void StopAllCoroutines() {
			foreach (Coroutine c in coroutines.ToArray()) {
				c.Stop();
			}
		}

		public void Invoke(string methodName, float time) {
			invocations.Add(new Invocation(methodName, Time.time + time));
		}

		public void CancelInvoke() {
			invocations.Clear();
		}

		// Runs the Invoke calls that are due; called once a frame by the player loop.
		internal void RunInvocations() {
			foreach (Invocation invocation in invocations.ToArray()) {
				if (invocation.dueTime > Time.time || !invocations.Contains(invocation)) {
					continue;
				}
				invocations.Remove(invocation);
				// A name with no matching method does nothing here, unlike Unity, which logs an
				// error that the method couldn't be called.
				Messages.Send(this, invocation.methodName);
			}
		}
	}

	internal class Invocation {
		public readonly string methodName;
		public readonly float dueTime;

		public Invocation(string methodName, float dueTime) {
			this.methodName = methodName;
			this.dueTime = dueTime;
		}
	}

	public sealed class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame {
	}

	public class AsyncOperation {
		internal int framesLeft;
		internal Action onComplete;
		float progressValue;

		public bool isDone { get; internal set; }

		public float progress {
			get { return isDone ? 1f : progressValue; }
		}

		internal AsyncOperation(int frames, Action onComplete) {
			framesLeft = frames;
			this.onComplete = onComplete;
			Engine.Track(this);
		}

		// Moves the operation on by one frame; true once it is done.
		internal bool Advance() {
			if (isDone) {
				return true;
			}
			if (framesLeft > 1) {
				framesLeft--;
				// Progress climbs by 0.3 a frame, capped at 0.9, and reads 1 once done; this is a
				// fixed count of frames, unlike Unity, which reports the real loading progress.
				progressValue = Math.Min(0.9f, progressValue + 0.3f);
				return false;
			}
			onComplete?.Invoke();
			isDone = true;
			return true;
		}
	}

	public class ResourceRequest : AsyncOperation {
		readonly Object loaded;

		internal ResourceRequest(Object asset) : base(2, null) {
			loaded = asset;
		}

		public Object asset {
			get { return loaded; }
		}
	}

	/* A running coroutine: a stack of enumerators (a yielded IEnumerator runs nested) and what the
	 * top one waits for. */
	public sealed class Coroutine {
		internal readonly MonoBehaviour owner;
		internal readonly string methodName;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waitingFor;
		float resumeTime;

		internal bool finished;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName) {
			this.owner = owner;
			this.methodName = methodName;
			stack.Push(routine);
		}

		internal bool Runs(IEnumerator routine) {
			return stack.Contains(routine);
		}

		internal void Stop() {
			finished = true;
			stack.Clear();
			owner.coroutines.Remove(this);
		}

		// Whether the coroutine may go on in the given phase of the frame.
		internal bool Ready(Engine.Phase phase) {
			if (finished) {
				return false;
			}
			switch (waitingFor) {
			case WaitForEndOfFrame _:
				return phase == Engine.Phase.EndOfFrame;
			case WaitForSeconds _:
				return phase == Engine.Phase.Update && Time.time >= resumeTime;
			case Coroutine other:
				return phase == Engine.Phase.Update && other.finished;
			case AsyncOperation operation:
				return phase == Engine.Phase.Update && operation.isDone;
			default:
				return phase == Engine.Phase.Update;
			}
		}

		// Runs the coroutine on to its next yield.
		internal void Step() {
			while (!finished && stack.Count > 0) {
				IEnumerator top = stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					Debug.LogException(e, owner);
					Stop();
					return;
				}
				if (finished) {
					return;
				}
				if (!more) {
					stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested) {
					stack.Push(nested);
					continue;
				}
				waitingFor = current;
				if (current is WaitForSeconds wait) {
					resumeTime = Time.time + wait.seconds;
				}
				return;
			}
			if (!finished) {
				finished = true;
				owner.coroutines.Remove(this);
			}
		}
	}
}
