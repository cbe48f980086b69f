/*
 * Feeds a tri-grid canvas: each time the canvas renders it, every point adds its value at its
 * position, taken relative to this object's position. A disabled affector adds nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriGridAffector : MonoBehaviour {
	public List<TriGridPoint> points = new List<TriGridPoint>();

	public void Render(ITriGridAffectorCanvas canvas) {
		if (!enabled) {
			return;
		}
		foreach (TriGridPoint point in points) {
			canvas.AddValue(point, transform.position);
		}
	}
}
