/*
 * Switches a group of renderers on and off together: the renderers listed, or when none are
 * listed every renderer on this object and its children. SetEnabled and the Enabled property do
 * the same.
 */
using UnityEngine;

public class RendererSet : MonoBehaviour {
	public Renderer[] renderers;

	private bool isEnabled = true;

	public bool Enabled {
		get { return isEnabled; }
		set { SetEnabled(value); }
	}

	public void SetEnabled(bool enabledValue) {
		isEnabled = enabledValue;
		Renderer[] set = (renderers != null && renderers.Length > 0) ? renderers : GetComponentsInChildren<Renderer>(true);
		foreach (Renderer setRenderer in set) {
			if (setRenderer != null) {
				setRenderer.enabled = enabledValue;
			}
		}
	}
}
