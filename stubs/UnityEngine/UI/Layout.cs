/* Stand-in for the Unity engine: ScrollRect (keeps its scroll position) and the grid layout group,
 * which places its active children for real each LateUpdate: cells of 100 x 100 without spacing,
 * as many to a row as fit, filled row by row from the upper left. */
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {

	public class ScrollRect : UIBehaviour {
		public float horizontalNormalizedPosition { get; set; }

		public float verticalNormalizedPosition { get; set; }
	}

	[RequireComponent(typeof(RectTransform))]
	public abstract class LayoutGroup : UIBehaviour {
		public RectTransform rectTransform {
			get { return transform as RectTransform; }
		}

		// The RectTransforms of the active children, in order.
		protected List<RectTransform> rectChildren {
			get {
				List<RectTransform> found = new List<RectTransform>();
				foreach (Transform child in transform) {
					if (child is RectTransform rect && child.gameObject.activeInHierarchy) {
						found.Add(rect);
					}
				}
				return found;
			}
		}
	}

	public class GridLayoutGroup : LayoutGroup {
		static readonly Vector2 CellSize = new Vector2(100f, 100f);

		void LateUpdate() {
			List<RectTransform> children = rectChildren;
			RectTransform own = rectTransform;
			if (children.Count == 0 || own == null) {
				return;
			}
			Rect area = own.rect;
			int columns = (int)Math.Floor((area.width + 0.001f) / CellSize.x);
			columns = Math.Max(1, Math.Min(columns, children.Count));
			for (int i = 0; i < children.Count; i++) {
				RectTransform child = children[i];
				int column = i % columns;
				int row = i / columns;
				child.sizeDelta = CellSize;
				// Each child's centre: the cell's corner plus half a cell.
				float x = area.xMin + column * CellSize.x + CellSize.x * 0.5f;
				float y = area.yMax - row * CellSize.y - CellSize.y * 0.5f;
				child.anchoredPosition = new Vector2(x, y);
			}
		}
	}
}
