/* Stand-in for the Unity engine: ScrollRect (keeps its scroll position) and the grid layout group,
 * which places its active children for real each LateUpdate: cells of cellSize with spacing,
 * filled row by row from the upper left, the block aligned by childAlignment inside the padding. */
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {

	public class ScrollRect : UIBehaviour {
		public Vector2 normalizedPosition { get; set; }

		public float horizontalNormalizedPosition {
			get { return normalizedPosition.x; }
			set { normalizedPosition = new Vector2(value, normalizedPosition.y); }
		}

		public float verticalNormalizedPosition {
			get { return normalizedPosition.y; }
			set { normalizedPosition = new Vector2(normalizedPosition.x, value); }
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public abstract class LayoutGroup : UIBehaviour {
		public RectOffset padding { get; set; } = new RectOffset();

		public TextAnchor childAlignment { get; set; } = TextAnchor.UpperLeft;

		public RectTransform rectTransform {
			get { return transform as RectTransform; }
		}

		internal override void CopyFrom(Object original) {
			RectOffset p = ((LayoutGroup)original).padding;
			padding = p == null ? null : new RectOffset(p.left, p.right, p.top, p.bottom);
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
		public enum Constraint {
			Flexible = 0,
			FixedColumnCount = 1,
			FixedRowCount = 2
		}

		public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);

		public Vector2 spacing { get; set; } = Vector2.zero;

		public Constraint constraint { get; set; } = Constraint.Flexible;

		public int constraintCount { get; set; } = 2;

		void LateUpdate() {
			List<RectTransform> children = rectChildren;
			RectTransform own = rectTransform;
			if (children.Count == 0 || own == null) {
				return;
			}
			Rect area = own.rect;
			RectOffset pad = padding ?? new RectOffset();
			int columns;
			if (constraint == Constraint.FixedColumnCount) {
				columns = Math.Max(1, constraintCount);
			} else if (constraint == Constraint.FixedRowCount) {
				columns = (children.Count + Math.Max(1, constraintCount) - 1) / Math.Max(1, constraintCount);
			} else {
				float step = cellSize.x + spacing.x;
				columns = step <= 0f ? children.Count : (int)Math.Floor((area.width - pad.horizontal + spacing.x + 0.001f) / step);
			}
			columns = Math.Max(1, Math.Min(columns, children.Count));
			int rows = (children.Count + columns - 1) / columns;
			float blockWidth = columns * cellSize.x + (columns - 1) * spacing.x;
			float blockHeight = rows * cellSize.y + (rows - 1) * spacing.y;
			int anchor = (int)childAlignment;
			float offsetX = (area.width - pad.horizontal - blockWidth) * (anchor % 3) * 0.5f;
			float offsetY = (area.height - pad.vertical - blockHeight) * (anchor / 3) * 0.5f;
			for (int i = 0; i < children.Count; i++) {
				RectTransform child = children[i];
				int column = i % columns;
				int row = i / columns;
				child.sizeDelta = cellSize;
				float x = area.xMin + pad.left + offsetX + column * (cellSize.x + spacing.x) + cellSize.x * child.pivot.x;
				float y = area.yMax - pad.top - offsetY - row * (cellSize.y + spacing.y) - cellSize.y * (1f - child.pivot.y);
				child.anchoredPosition = new Vector2(x, y);
			}
		}
	}
}
