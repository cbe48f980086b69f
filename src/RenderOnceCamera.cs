/*
 * Lets the camera on its object draw one picture into its target texture and then switches the
 * camera off, so the texture keeps that picture. It draws once when added, and again each time
 * Enable is called (after the scene it shows has changed).
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class RenderOnceCamera : MonoBehaviour {

	Camera renderCamera;

	void Awake() {
		Enable();
	}

	public void Enable() {
		if (renderCamera == null) {
			renderCamera = GetComponent<Camera>();
		}

		renderCamera.enabled = true;
		renderCamera.Render();
		renderCamera.enabled = false;
	}
}
