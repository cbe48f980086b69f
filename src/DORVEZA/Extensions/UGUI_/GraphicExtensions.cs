/*
 * uGUI extensions: make a UI element a child of a graphic, keeping its local position, rotation
 * and scale.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DORVEZA.Extensions.UGUI_ {
	public static class GraphicExtensions {
		public static void AddChild(this Graphic parent, Component child) {
			child.transform.SetParent(parent.transform, false);
		}
	}
}
