/* Stand-in for the Unity engine: Canvas, GraphicRaycaster, ICanvasRaycastFilter and the mesh
 * effect Shadow: plain components (nothing is drawn and nothing raycasts). */
using UnityEngine.EventSystems;

namespace UnityEngine {

	public interface ICanvasRaycastFilter {
		bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
	}

	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour {
	}
}

namespace UnityEngine.UI {

	[RequireComponent(typeof(Canvas))]
	public class GraphicRaycaster : UIBehaviour {
	}

	public class Shadow : UIBehaviour {
	}
}
