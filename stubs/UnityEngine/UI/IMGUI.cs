/* Stand-in for the Unity engine: the immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin,
 * GUILayoutOption) and the text enums and RectOffset it shares with uGUI. Nothing is drawn. A
 * button answers true when the host pressed a button with its label (Engine.PressGuiButton); text
 * fields and scroll views give back the value they were given. */
using System;

namespace UnityEngine {

	public enum TextAnchor {
		UpperLeft = 0,
		UpperCenter = 1,
		MiddleCenter = 4
	}

	public enum FontStyle {
		Normal = 0
	}

	[Serializable]
	public class RectOffset {
		public int left;
		public int right;
		public int top;
		public int bottom;

		public RectOffset() {
		}

		public RectOffset(int left, int right, int top, int bottom) {
			this.left = left;
			this.right = right;
			this.top = top;
			this.bottom = bottom;
		}

		public int horizontal {
			get { return left + right; }
		}

		public int vertical {
			get { return top + bottom; }
		}
	}

	public class GUIStyleState {
		public Color textColor = Color.black;
		public Texture2D background;

		internal GUIStyleState Copy() {
			return new GUIStyleState { textColor = textColor, background = background };
		}
	}

	public class GUIStyle {
		public string name = "";
		public Font font;
		public int fontSize;
		public FontStyle fontStyle = FontStyle.Normal;
		public TextAnchor alignment = TextAnchor.UpperLeft;
		public bool wordWrap;
		public bool richText = true;
		public float fixedWidth;
		public float fixedHeight;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public RectOffset padding = new RectOffset();
		public RectOffset margin = new RectOffset();

		public GUIStyle() {
		}

		public GUIStyle(GUIStyle other) {
			name = other.name;
			font = other.font;
			fontSize = other.fontSize;
			fontStyle = other.fontStyle;
			alignment = other.alignment;
			wordWrap = other.wordWrap;
			richText = other.richText;
			fixedWidth = other.fixedWidth;
			fixedHeight = other.fixedHeight;
			normal = other.normal.Copy();
			hover = other.hover.Copy();
			active = other.active.Copy();
			padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
			margin = new RectOffset(other.margin.left, other.margin.right, other.margin.top, other.margin.bottom);
		}

		internal static GUIStyle Named(string name, TextAnchor alignment, bool wordWrap) {
			return new GUIStyle { name = name, alignment = alignment, wordWrap = wordWrap, normal = new GUIStyleState { textColor = Color.white } };
		}
	}

	public sealed class GUISkin : Object {
		public GUIStyle box = GUIStyle.Named("box", TextAnchor.UpperCenter, false);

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
