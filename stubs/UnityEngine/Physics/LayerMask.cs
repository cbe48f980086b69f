/* Stand-in for the Unity engine: LayerMask, a bit mask of layers (bit = 1 << layer) that converts to
 * and from int, and the layer name table: the built-in names keep their numbers and any other name
 * the game asks for gets a stable number from 8 up. */
using System;
using System.Collections.Generic;

namespace UnityEngine {

	[Serializable]
	public struct LayerMask {
		int m_Mask;

		static readonly List<string> names = new List<string> {
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", ""
		};

		public int value {
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		public static implicit operator int(LayerMask mask) {
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal) {
			return new LayerMask { m_Mask = intVal };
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

		public static string LayerToName(int layer) {
			return layer >= 0 && layer < names.Count ? names[layer] : "";
		}

		public static int GetMask(params string[] layerNames) {
			int mask = 0;
			foreach (string name in layerNames) {
				int layer = NameToLayer(name);
				if (layer >= 0) {
					mask |= 1 << layer;
				}
			}
			return mask;
		}
	}
}
