/*
 * Base of the UI widgets: gives quick access to the uGUI parts on the same object (its
 * RectTransform, Graphic, Image, Text and Button) and to the look they share (color, alpha,
 * scale). The parts are looked up on first use, so subclasses may declare their own Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DORVEZA.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class GLUIWidget : MonoBehaviour
	{
		[System.NonSerialized]
		Graphic widget;
		[System.NonSerialized]
		Image image;
		[System.NonSerialized]
		UnityEngine.UI.Text text;
		[System.NonSerialized]
		Button button;

		public RectTransform rectTransform
		{
			get
			{
				return transform as RectTransform;
			}
		}

		/// <summary>
		/// The Graphic drawn by this object (its Image, Text or other uGUI graphic).
		/// </summary>
		public Graphic Widget
		{
			get
			{
				if (widget == null)
				{
					widget = GetComponent<Graphic>();
				}
				return widget;
			}
		}

		public Image Image
		{
			get
			{
				if (image == null)
				{
					image = GetComponent<Image>();
				}
				return image;
			}
		}

		public UnityEngine.UI.Text Text
		{
			get
			{
				if (text == null)
				{
					text = GetComponent<UnityEngine.UI.Text>();
				}
				return text;
			}
		}

		public Button Button
		{
			get
			{
				if (button == null)
				{
					button = GetComponent<Button>();
				}
				return button;
			}
		}

		/// <summary>
		/// The Graphic's color; white when the object has no Graphic.
		/// </summary>
		public Color color
		{
			get
			{
				return Widget != null ? Widget.color : Color.white;
			}
			set
			{
				if (Widget != null)
				{
					Widget.color = value;
				}
			}
		}

		public Vector3 scale
		{
			get
			{
				return transform.localScale;
			}
		}

		public void SetAlpha(float alpha)
		{
			Color current = color;
			current.a = alpha;
			color = current;
		}
	}
}
