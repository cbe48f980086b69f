/*
 * Keeps this object under the finger across the screen: while a touch (or the mouse button) is
 * down, its x follows the touch's point in the world seen by the main camera, at the object's own
 * depth. The touch counterpart of TrackTilt.
 */
using UnityEngine;

public class TrackTouch : MonoBehaviour {
	void Update() {
		Vector3 screenPoint;
		if (Input.touchCount > 0) {
			screenPoint = Input.GetTouch(0).position;
		}
		else if (Input.GetMouseButton(0)) {
			screenPoint = Input.mousePosition;
		}
		else {
			return;
		}
		Camera camera = Camera.main;
		if (camera == null) {
			return;
		}
		screenPoint.z = camera.WorldToScreenPoint(transform.position).z;
		Vector3 position = transform.position;
		position.x = camera.ScreenToWorldPoint(screenPoint).x;
		transform.position = position;
	}
}
