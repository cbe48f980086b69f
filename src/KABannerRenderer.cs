/*
 * One score-goal ribbon banner. Setup puts the ribbon texture (the label the ribbon render camera
 * drew) on the banner's own material; MoveTo eases the banner to a height in its parent, and
 * MoveToAndDestroy does the same and then destroys it.
 */
using UnityEngine;

public class KABannerRenderer : MonoBehaviour {

	public Renderer bannerRenderer;
	public RenderTexture ribbonTexture;

	public float moveDuration = 0.5f;

	DORVEZATimer moveTimer;

	public void Setup() {
		bannerRenderer.material.mainTexture = ribbonTexture;
	}

	public void MoveTo(float y) {
		MoveTo(y, null);
	}

	public void MoveToAndDestroy(float y) {
		MoveTo(y, () => {
			Destroy(gameObject);
		});
	}

	void MoveTo(float y, Callback onComplete) {
		Vector3 startPosition = transform.localPosition;
		Vector3 endPosition = startPosition;
		endPosition.y = y;

		DORVEZATimer.Reuse(ref moveTimer, moveDuration, (t) => {
			transform.localPosition = endPosition;

			if (onComplete != null) {
				onComplete();
			}
		}, (t) => {
			transform.localPosition = Vector3.Lerp(startPosition, endPosition, DORVEZAEase.QuadOut(t.Progress));
		});
	}
}
