/*
 * Applies renderQueue to this object's shared material once at Start, which affects every renderer
 * that shares that material.
 */
using UnityEngine;

public class RenderQueueDebug : MonoBehaviour {
	public int renderQueue = 2000;
	private Renderer _renderer;
	public Renderer renderer {
		get {
			if (_renderer == null) {
				_renderer = GetComponent<Renderer>();
			}
			return _renderer;
		}
	}

	void Start () {
		renderer.sharedMaterial.renderQueue = renderQueue;
	}

}
