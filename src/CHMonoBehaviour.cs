/*
 * Base of the game's scene pieces (platform, bouncing shape, liquids, shadow, moon): a
 * MonoBehaviour that can be shown or hidden. By default SetVisible switches every renderer on the
 * object and its children on or off; pieces with their own way override it.
 */
using UnityEngine;

public class CHMonoBehaviour : MonoBehaviour {
	public virtual void SetVisible(bool isVisible) {
		foreach (Renderer childRenderer in GetComponentsInChildren<Renderer>(true)) {
			childRenderer.enabled = isVisible;
		}
	}
}
