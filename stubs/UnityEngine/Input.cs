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
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode {
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}

	public static class Input {
		static readonly List<Touch> touches = new List<Touch>();
		static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

		public static Vector3 acceleration { get; internal set; } = new Vector3(0f, 0f, -1f);

		public static bool multiTouchEnabled { get; set; } = true;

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

		public static bool GetMouseButtonUp(int button) {
			return button == 0 && touches.Count > 0 && touches[0].phase == TouchPhase.Ended;
		}

		public static bool GetKey(KeyCode key) {
			return keysHeld.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key) {
			return keysDown.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key) {
			return keysUp.Contains(key);
		}

		public static bool GetButtonDown(string buttonName) {
			return buttonName == "Jump" && keysDown.Contains(KeyCode.Space);
		}

		// The host's side: a finger put down, moved or lifted, a key pressed, the device tilted.
		internal static void SetTouch(Vector2 position, TouchPhase phase) {
			if (phase == TouchPhase.Began && touches.Count > 0 && touches[0].phase != TouchPhase.Ended) {
				touches.Add(new Touch { fingerId = touches.Count, position = position, deltaTime = Time.unscaledDeltaTime, tapCount = 1, phase = phase });
				return;
			}
			Vector2 delta = touches.Count > 0 && phase != TouchPhase.Began ? position - touches[0].position : Vector2.zero;
			Touch first = new Touch { fingerId = 0, position = position, deltaPosition = delta, deltaTime = Time.unscaledDeltaTime, tapCount = 1, phase = phase };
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
				touch.deltaPosition = Vector2.zero;
				touch.deltaTime = Time.unscaledDeltaTime;
				touches[i] = touch;
			}
		}

		internal static void PressKey(KeyCode key) {
			keysHeld.Add(key);
			keysDown.Add(key);
		}

		internal static void EndFrame() {
			keysUp.Clear();
			keysUp.UnionWith(keysDown);
			keysHeld.ExceptWith(keysDown);
			keysDown.Clear();
			for (int i = touches.Count - 1; i >= 0; i--) {
				Touch touch = touches[i];
				if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
					touches.RemoveAt(i);
				} else {
					touch.phase = TouchPhase.Stationary;
					touch.deltaPosition = Vector2.zero;
					touches[i] = touch;
				}
			}
		}

		internal static void Reset() {
			touches.Clear();
			keysHeld.Clear();
			keysDown.Clear();
			keysUp.Clear();
			mousePosition = Vector3.zero;
			acceleration = new Vector3(0f, 0f, -1f);
		}
	}
}
