/*
 * Each frame that the tracked object is active, moves this object to the world point the target
 * camera shows at the same viewport position where the source camera sees the tracked transform.
 */
using UnityEngine;

public class KARibbonCutter : MonoBehaviour {
	public Transform trackTransform;
	public Camera sourceCamera;
	public Camera targetCamera;

	private GameObject trackObject;

	void Start () {
		trackObject = trackTransform.gameObject;
	}
	
	void Update () {
		if (trackObject.active) {
			transform.position = targetCamera.ViewportToWorldPoint(sourceCamera.WorldToViewportPoint(trackTransform.position));
		}
	}
}
