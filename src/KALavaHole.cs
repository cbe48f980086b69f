/*
 * The hole a platform quarter leaves in the platform when it falls: the hole itself and the walls
 * on its left and right sides. A wall shows where the neighbouring quarter on that side is still
 * raised, so the lava is walled off from it.
 */
using UnityEngine;

public class KALavaHole : MonoBehaviour {
	public Renderer holeRenderer;
	public Renderer leftSideRenderer;
	public Renderer rightSideRenderer;

	public void SetVisible(bool isVisible) {
		if (holeRenderer != null) {
			holeRenderer.enabled = isVisible;
		}
	}

	/// A side given as null keeps its state.
	public void SetSidesVisible(bool? left, bool? right) {
		if (left.HasValue && leftSideRenderer != null) {
			leftSideRenderer.enabled = left.Value;
		}
		if (right.HasValue && rightSideRenderer != null) {
			rightSideRenderer.enabled = right.Value;
		}
	}
}
