/* Stand-in for the Unity engine: the immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin,
 * GUIContent) and the text enums and RectOffset it shares with uGUI. Nothing is drawn. A button
 * answers true when the host pressed a button with its label (Engine.PressGuiButton); text
 * fields, toggles and scroll views give back the value they were given. */
using System;

namespace UnityEngine {

	public enum TextAnchor {
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		LowerLeft = 6,
		LowerCenter = 7,
		LowerRight = 8
	}

	public enum FontStyle {
		Normal = 0,
		Bold = 1,
		Italic = 2,
		BoldAndItalic = 3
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

	public class GUIContent {
		public string text;
		public Texture image;
		public string tooltip;

		public GUIContent() : this("") {
		}

		public GUIContent(string text) : this(text, null, "") {
		}

		public GUIContent(Texture image) : this("", image, "") {
		}

		public GUIContent(string text, Texture image) : this(text, image, "") {
		}

		public GUIContent(string text, string tooltip) : this(text, null, tooltip) {
		}

		public GUIContent(string text, Texture image, string tooltip) {
			this.text = text;
			this.image = image;
			this.tooltip = tooltip;
		}

		public GUIContent(GUIContent src) : this(src.text, src.image, src.tooltip) {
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
		public Font font;
		public GUIStyle box = GUIStyle.Named("box", TextAnchor.UpperCenter, false);
		public GUIStyle label = GUIStyle.Named("label", TextAnchor.UpperLeft, true);
		public GUIStyle button = GUIStyle.Named("button", TextAnchor.MiddleCenter, false);
		public GUIStyle textField = GUIStyle.Named("textfield", TextAnchor.UpperLeft, false);
		public GUIStyle toggle = GUIStyle.Named("toggle", TextAnchor.UpperLeft, false);
		public GUIStyle window = GUIStyle.Named("window", TextAnchor.UpperCenter, false);

		public GUISkin() {
			name = "GameSkin";
		}
	}

	/* A width or height rule for a GUILayout control; only kept. */
	public sealed class GUILayoutOption {
		internal readonly string kind;
		internal readonly object value;

		internal GUILayoutOption(string kind, object value) {
			this.kind = kind;
			this.value = value;
		}
	}

	public static class GUI {
		static GUISkin currentSkin;

		static GUI() {
			Engine.Resetting += () => {
				currentSkin = null;
				color = Color.white;
				backgroundColor = Color.white;
				contentColor = Color.white;
				enabled = true;
				depth = 0;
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

		public static Color color { get; set; } = Color.white;

		public static Color backgroundColor { get; set; } = Color.white;

		public static Color contentColor { get; set; } = Color.white;

		public static bool enabled { get; set; } = true;

		public static int depth { get; set; }

		internal static bool Pressed(string label) {
			return enabled && Engine.TakeGuiPress(label);
		}

		public static void Label(Rect position, string text) {
		}

		public static void Label(Rect position, string text, GUIStyle style) {
		}

		public static void Label(Rect position, GUIContent content) {
		}

		public static void Box(Rect position, string text) {
		}

		public static void Box(Rect position, string text, GUIStyle style) {
		}

		public static void Box(Rect position, GUIContent content) {
		}

		public static bool Button(Rect position, string text) {
			return Pressed(text);
		}

		public static bool Button(Rect position, string text, GUIStyle style) {
			return Pressed(text);
		}

		public static bool Button(Rect position, GUIContent content) {
			return Pressed(content?.text);
		}

		public static bool Button(Rect position, GUIContent content, GUIStyle style) {
			return Pressed(content?.text);
		}
	}

	public static class GUILayout {
		public static void Label(string text, params GUILayoutOption[] options) {
		}

		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) {
		}

		public static void Label(GUIContent content, params GUILayoutOption[] options) {
		}

		public static void Box(string text, params GUILayoutOption[] options) {
		}

		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) {
		}

		public static bool Button(string text, params GUILayoutOption[] options) {
			return GUI.Pressed(text);
		}

		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) {
			return GUI.Pressed(text);
		}

		public static bool Button(GUIContent content, params GUILayoutOption[] options) {
			return GUI.Pressed(content?.text);
		}

		public static string TextField(string text, params GUILayoutOption[] options) {
			return text;
		}

		public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) {
			return text;
		}

		// A toggle answers its value flipped when the host pressed a button with its label.
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) {
			return GUI.Pressed(text) ? !value : value;
		}

		public static void Space(float pixels) {
		}

		public static void FlexibleSpace() {
		}

		public static void BeginHorizontal(params GUILayoutOption[] options) {
		}

		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) {
		}

		public static void EndHorizontal() {
		}

		public static void BeginVertical(params GUILayoutOption[] options) {
		}

		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) {
		}

		public static void EndVertical() {
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) {
			return scrollPosition;
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options) {
			return scrollPosition;
		}

		public static void EndScrollView() {
		}

		public static void BeginArea(Rect screenRect) {
		}

		public static void EndArea() {
		}

		public static GUILayoutOption Width(float width) {
			return new GUILayoutOption("Width", width);
		}

		public static GUILayoutOption Height(float height) {
			return new GUILayoutOption("Height", height);
		}

		public static GUILayoutOption MinWidth(float minWidth) {
			return new GUILayoutOption("MinWidth", minWidth);
		}

		public static GUILayoutOption MaxWidth(float maxWidth) {
			return new GUILayoutOption("MaxWidth", maxWidth);
		}

		public static GUILayoutOption MinHeight(float minHeight) {
			return new GUILayoutOption("MinHeight", minHeight);
		}

		public static GUILayoutOption MaxHeight(float maxHeight) {
			return new GUILayoutOption("MaxHeight", maxHeight);
		}

		public static GUILayoutOption ExpandWidth(bool expand) {
			return new GUILayoutOption("ExpandWidth", expand);
		}

		public static GUILayoutOption ExpandHeight(bool expand) {
			return new GUILayoutOption("ExpandHeight", expand);
		}
	}
}
