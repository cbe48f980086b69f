/* Stand-in for the Unity engine: the uGUI graphics (Graphic, Image, RawImage, Text) and the
 * CanvasRenderer beside each of them. They keep what the code sets and draw nothing. Text measures
 * its preferred width as characters x fontSize x 0.5. */
using System;
using UnityEngine.EventSystems;

namespace UnityEngine {

	/* The component that would draw a Graphic; each Graphic gets one. */
	public sealed class CanvasRenderer : Component {
	}
}

namespace UnityEngine.UI {

	[RequireComponent(typeof(RectTransform))]
	[RequireComponent(typeof(CanvasRenderer))]
	public abstract class Graphic : UIBehaviour {
		Color graphicColor = Color.white;

		public virtual Color color {
			get { return graphicColor; }
			set { graphicColor = value; }
		}

		public RectTransform rectTransform {
			get { return transform as RectTransform; }
		}
	}

	public class Image : Graphic {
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

		public float fillAmount {
			get { return amount; }
			set { amount = Mathf.Clamp01(value); }
		}
	}

	public class RawImage : Graphic {
		public Texture texture { get; set; }

		public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
	}

	public class Text : Graphic {
		string content = "";

		public string text {
			get { return content; }
			set { content = value ?? ""; }
		}

		public Font font { get; set; }

		public int fontSize { get; set; } = 14;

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
	}
}
