/* Stand-in for the Unity engine: the immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin,
 * GUILayoutOption) and its TextAnchor. Nothing is drawn. A button answers true when the host
 * pressed a button with its label (Engine.PressGuiButton); text fields and scroll views give back
 * the value they were given. */

namespace UnityEngine {

	public enum TextAnchor {
		UpperLeft,
		MiddleCenter
	}

	public class GUIStyle {
		public int fontSize;
		public TextAnchor alignment = TextAnchor.UpperLeft;

		public GUIStyle() {
		}

		public GUIStyle(GUIStyle other) {
			fontSize = other.fontSize;
			alignment = other.alignment;
		}
	}

	public sealed class GUISkin : Object {
		public GUIStyle box = new GUIStyle();

		public GUISkin() {
			name = "GameSkin";
		}
	}

	/* A width or height rule for a GUILayout control; nothing is laid out, so it holds nothing. */
	public sealed class GUILayoutOption {
	}

	public static class GUI {
		static GUISkin currentSkin;

		static GUI() {
			Engine.Resetting += () => {
				currentSkin = null;
				enabled = true;
			};
		}

		public static GUISkin skin {
			get {
				if (currentSkin == null) {
					currentSkin = new GUISkin();
				}
				return currentSkin;
			}
			set { currentSkin = value; }
		}

		public static bool enabled { get; set; } = true;

		internal static bool Pressed(string label) {
			return enabled && Engine.TakeGuiPress(label);
		}

		public static void Label(Rect position, string text) {
		}

		public static void Box(Rect position, string text) {
		}

		public static bool Button(Rect position, string text) {
			return Pressed(text);
		}
	}

	public static class GUILayout {
		public static void Label(string text, params GUILayoutOption[] options) {
		}

		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) {
		}

		public static void Box(string text, params GUILayoutOption[] options) {
		}

		public static bool Button(string text, params GUILayoutOption[] options) {
			return GUI.Pressed(text);
		}

		public static string TextField(string text, params GUILayoutOption[] options) {
			return text;
		}

		public static void Space(float pixels) {
		}

		public static void BeginHorizontal(params GUILayoutOption[] options) {
		}

		public static void EndHorizontal() {
		}

		public static void BeginVertical(params GUILayoutOption[] options) {
		}

		public static void EndVertical() {
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) {
			return scrollPosition;
		}

		public static void EndScrollView() {
		}

		public static GUILayoutOption Width(float width) {
			return new GUILayoutOption();
		}

		public static GUILayoutOption Height(float height) {
			return new GUILayoutOption();
		}

		public static GUILayoutOption MinWidth(float minWidth) {
			return new GUILayoutOption();
		}
	}
}
