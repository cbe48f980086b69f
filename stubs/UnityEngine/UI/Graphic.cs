/* Stand-in for the Unity engine: the uGUI graphics (Graphic, MaskableGraphic, Image, RawImage,
 * Text) and the CanvasRenderer beside each of them. They keep what the code sets and draw
 * nothing. CrossFadeColor/CrossFadeAlpha run a real fade of the CanvasRenderer's colour over the
 * following frames (as in Unity, the Graphic's own color is left alone). Text measures its
 * preferred size as characters x fontSize x 0.5 wide and lines x fontSize high. */
using System;
using System.Collections;
using UnityEngine.EventSystems;

namespace UnityEngine {

	/* The colour a Graphic is drawn with on top of its own color: what CrossFade changes. */
	public sealed class CanvasRenderer : Component {
		Color tint = Color.white;

		public Color GetColor() {
			return tint;
		}

		public void SetColor(Color color) {
			tint = color;
		}

		public float GetAlpha() {
			return tint.a;
		}

		public void SetAlpha(float alpha) {
			tint.a = alpha;
		}
	}
}

namespace UnityEngine.UI {

	[RequireComponent(typeof(RectTransform))]
	[RequireComponent(typeof(CanvasRenderer))]
	public abstract class Graphic : UIBehaviour {
		static Material defaultUIMaterial;

		Color graphicColor = Color.white;
		Material graphicMaterial;
		[NonSerialized] Coroutine fade;

		public virtual Color color {
			get { return graphicColor; }
			set { graphicColor = value; }
		}

		public bool raycastTarget { get; set; } = true;

		public RectTransform rectTransform {
			get { return transform as RectTransform; }
		}

		public CanvasRenderer canvasRenderer {
			get { return GetComponent<CanvasRenderer>(); }
		}

		// The nearest Canvas of the object or its parents.
		public Canvas canvas {
			get {
				Canvas[] canvases = gameObject.GetComponentsInParent<Canvas>(true);
				return canvases.Length > 0 ? canvases[0] : null;
			}
		}

		public static Material defaultGraphicMaterial {
			get {
				if (defaultUIMaterial == null) {
					defaultUIMaterial = new Material(Shader.Find("UI/Default"));
					defaultUIMaterial.name = "Default UI Material";
				}
				return defaultUIMaterial;
			}
		}

		public virtual Material defaultMaterial {
			get { return defaultGraphicMaterial; }
		}

		public virtual Material material {
			get { return graphicMaterial != null ? graphicMaterial : defaultMaterial; }
			set { graphicMaterial = value; }
		}

		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) {
			CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true);
		}

		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB) {
			CanvasRenderer target = canvasRenderer;
			if (target == null || !useRGB && !useAlpha) {
				return;
			}
			if (fade != null) {
				StopCoroutine(fade);
				fade = null;
			}
			Color from = target.GetColor();
			Color to = new Color(useRGB ? targetColor.r : from.r, useRGB ? targetColor.g : from.g, useRGB ? targetColor.b : from.b, useAlpha ? targetColor.a : from.a);
			if (from == to) {
				return;
			}
			if (!gameObject.activeInHierarchy) {
				target.SetColor(to);
				return;
			}
			fade = StartCoroutine(Fade(target, from, to, duration, ignoreTimeScale));
		}

		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) {
			CrossFadeColor(new Color(1f, 1f, 1f, alpha), duration, ignoreTimeScale, true, false);
		}

		IEnumerator Fade(CanvasRenderer target, Color from, Color to, float duration, bool ignoreTimeScale) {
			float elapsed = 0f;
			while (elapsed < duration) {
				elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
				target.SetColor(Color.Lerp(from, to, Mathf.Clamp01(elapsed / duration)));
				yield return null;
			}
			target.SetColor(to);
			fade = null;
		}
	}

	public abstract class MaskableGraphic : Graphic {
		public bool maskable { get; set; } = true;
	}

	public class Image : MaskableGraphic {
		public enum Type {
			Simple = 0,
			Sliced = 1,
			Tiled = 2,
			Filled = 3
		}

		public enum FillMethod {
			Horizontal = 0,
			Vertical = 1,
			Radial90 = 2,
			Radial180 = 3,
			Radial360 = 4
		}

		Sprite imageSprite;
		Sprite imageOverrideSprite;
		float amount = 1f;

		public Sprite sprite {
			get { return imageSprite; }
			set { imageSprite = value; }
		}

		// The sprite shown: the override if there is one, else sprite.
		public Sprite overrideSprite {
			get { return imageOverrideSprite != null ? imageOverrideSprite : imageSprite; }
			set { imageOverrideSprite = value; }
		}

		public Type type { get; set; } = Type.Simple;

		public bool preserveAspect { get; set; }

		public FillMethod fillMethod { get; set; } = FillMethod.Radial360;

		public float fillAmount {
			get { return amount; }
			set { amount = Mathf.Clamp01(value); }
		}
	}

	public class RawImage : MaskableGraphic {
		public Texture texture { get; set; }

		public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
	}

	public class Text : MaskableGraphic {
		string content = "";

		public string text {
			get { return content; }
			set { content = value ?? ""; }
		}

		public Font font { get; set; }

		public int fontSize { get; set; } = 14;

		public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;

		public bool resizeTextForBestFit { get; set; }

		// The width the text needs on one line per line break: its longest line.
		public float preferredWidth {
			get {
				int longest = 0;
				foreach (string line in content.Split('\n')) {
					longest = Math.Max(longest, line.Length);
				}
				return longest * fontSize * 0.5f;
			}
		}

		public float preferredHeight {
			get { return content.Length == 0 ? 0f : content.Split('\n').Length * fontSize; }
		}
	}
}
