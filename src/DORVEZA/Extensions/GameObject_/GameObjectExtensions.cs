/*
 * GameObject extensions: list the components added to an object, destroy all its children, and
 * put it with all its children on a layer.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DORVEZA.Extensions.GameObject_ {
	public static class GameObjectExtensions {
		/// Adds to components every component of the object except its Transform.
		public static void GetAddedComponents(this GameObject gameObject, ref List<Component> components) {
			if (components == null) {
				components = new List<Component>();
			}
			foreach (Component component in gameObject.GetComponents<Component>()) {
				if (!(component is Transform)) {
					components.Add(component);
				}
			}
		}

		/// Destroys every child of the object, after delay seconds.
		public static void RemoveAllChildren(this GameObject gameObject, float delay = 0f) {
			foreach (Transform child in gameObject.transform) {
				Object.Destroy(child.gameObject, delay);
			}
		}

		/// Puts the object and all its descendants on the layer.
		public static void SetLayer(this GameObject gameObject, int layer) {
			gameObject.layer = layer;
			foreach (Transform child in gameObject.transform) {
				child.gameObject.SetLayer(layer);
			}
		}
	}
}
