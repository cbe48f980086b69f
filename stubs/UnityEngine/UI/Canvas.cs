/* Stand-in for the Unity engine: Canvas, GraphicRaycaster, ICanvasRaycastFilter and the mesh
 * effects Shadow and Outline: plain components that keep what the code sets (nothing is drawn
 * and nothing raycasts). */
using UnityEngine.EventSystems;

namespace UnityEngine {

	public enum RenderMode {
		ScreenSpaceOverlay = 0,
		ScreenSpaceCamera = 1,
		WorldSpace = 2
	}

	public interface ICanvasRaycastFilter {
		bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
	}

	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour {
		public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;

		public int sortingOrder { get; set; }

		public Camera worldCamera { get; set; }

		public float scaleFactor { get; set; } = 1f;
	}
}

namespace UnityEngine.UI {

	[RequireComponent(typeof(Canvas))]
	public class GraphicRaycaster : UIBehaviour {
	}

	public abstract class BaseMeshEffect : UIBehaviour {
		public Graphic graphic {
			get { return GetComponent<Graphic>(); }
		}
	}

	public class Shadow : BaseMeshEffect {
		public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);

		public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);

		public bool useGraphicAlpha { get; set; } = true;
	}

	public class Outline : Shadow {
	}
}
