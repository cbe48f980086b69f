/* Stand-in for the Unity engine: LayerMask, a bit mask of layers (bit = 1 << layer) that converts to
 * and from int, and the layer name table: the built-in names keep their numbers and any other name
 * the game asks for gets a stable number from 8 up. */
using System;
using System.Collections.Generic;

namespace UnityEngine {

	[Serializable]
	public struct LayerMask {
		int bits;

		static readonly List<string> names = new List<string> {
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", ""
		};

		public static implicit operator int(LayerMask mask) {
			return mask.bits;
		}

		public static implicit operator LayerMask(int intVal) {
			return new LayerMask { bits = intVal };
		}

		public static int NameToLayer(string layerName) {
			if (string.IsNullOrEmpty(layerName)) {
				return -1;
			}
			int layer = names.IndexOf(layerName);
			if (layer >= 0) {
				return layer;
			}
			if (names.Count >= 32) {
				return -1;
			}
			names.Add(layerName);
			return names.Count - 1;
		}
	}
}
