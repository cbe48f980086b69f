/* Stand-in for the Unity engine: Input as the host sets it. The first finger also drives the mouse
 * (button 0 and mousePosition), as on the device; a finger put down while it is down is a second
 * one, and a release lifts them all. A touch that began or moved becomes stationary on the next
 * frame; an ended one is gone on the next frame. */
using System.Collections.Generic;

namespace UnityEngine {

	public enum TouchPhase {
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch {
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode {
		Escape = 1,
		Space,
		E,
		H,
		LeftShift,
		LeftAlt
	}

	public static class Input {
		static readonly List<Touch> touches = new List<Touch>();
		static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static Vector3 acceleration { get; internal set; } = new Vector3(0f, 0f, -1f);

		public static int touchCount {
			get { return touches.Count; }
		}

		public static Touch GetTouch(int index) {
			return touches[index];
		}

		public static Vector3 mousePosition { get; private set; }

		public static bool GetMouseButton(int button) {
			return button == 0 && touches.Count > 0 && touches[0].phase != TouchPhase.Ended;
		}

		public static bool GetMouseButtonDown(int button) {
			return button == 0 && touches.Count > 0 && touches[0].phase == TouchPhase.Began;
		}

		public static bool GetKey(KeyCode key) {
			return keysHeld.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key) {
			return keysDown.Contains(key);
		}

		public static bool GetButtonDown(string buttonName) {
			return buttonName == "Jump" && keysDown.Contains(KeyCode.Space);
		}

		// The host's side: a finger put down, moved or lifted, a key pressed.
		internal static void SetTouch(Vector2 position, TouchPhase phase) {
			if (phase == TouchPhase.Began && touches.Count > 0 && touches[0].phase != TouchPhase.Ended) {
				touches.Add(new Touch { position = position, phase = phase });
				return;
			}
			Touch first = new Touch { position = position, phase = phase };
			if (phase == TouchPhase.Began || touches.Count == 0) {
				touches.Clear();
				touches.Add(first);
			} else {
				touches[0] = first;
			}
			mousePosition = position;
		}

		internal static void Release() {
			for (int i = 0; i < touches.Count; i++) {
				Touch touch = touches[i];
				touch.phase = TouchPhase.Ended;
				touches[i] = touch;
			}
		}

		internal static void PressKey(KeyCode key) {
			keysHeld.Add(key);
			keysDown.Add(key);
		}

		internal static void EndFrame() {
			keysHeld.ExceptWith(keysDown);
			keysDown.Clear();
			for (int i = touches.Count - 1; i >= 0; i--) {
				Touch touch = touches[i];
				if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
					touches.RemoveAt(i);
				} else {
					touch.phase = TouchPhase.Stationary;
					touches[i] = touch;
				}
			}
		}

		internal static void Reset() {
			touches.Clear();
			keysHeld.Clear();
			keysDown.Clear();
			mousePosition = Vector3.zero;
			acceleration = new Vector3(0f, 0f, -1f);
		}
	}
}
