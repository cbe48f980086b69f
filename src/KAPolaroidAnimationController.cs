/*
 * Brings the share polaroid onto the end screen and takes it away again. TriggerRevealAnimation
 * asks KAShareImageSceneManager to capture the share image for the photo and slides the polaroid
 * in from hiddenOffset, turning it upright from hiddenAngle; TriggerHideAnimation slides it back
 * out and deactivates it (the end screen activates it again before the next reveal).
 */
using UnityEngine;

public class KAPolaroidAnimationController : MonoBehaviour {

	public KAPolaroid polaroid;

	public Vector3 hiddenOffset = new Vector3(0f, -1200f, 0f);
	public float hiddenAngle = 15f;

	public float revealDuration = 0.6f;
	public float hideDuration = 0.4f;

	DORVEZATimer animationTimer;

	// 0 where the polaroid is shown, 1 at hiddenOffset.
	float hiddenProgress;

	Vector3 shownPosition;
	bool hasShownPosition;

	void Awake() {
		StoreShownPosition();
	}

	void StoreShownPosition() {
		if (!hasShownPosition) {
			shownPosition = transform.localPosition;
			hasShownPosition = true;
		}
	}

	public void TriggerRevealAnimation() {
		StoreShownPosition();

		KAShareImageSceneManager.Trigger();

		SetHiddenProgress(1f);

		DORVEZATimer.Reuse(ref animationTimer, revealDuration, (t) => {
			SetHiddenProgress(0f);
		}, (t) => {
			SetHiddenProgress(1f - DORVEZAEase.BackOut(t.Progress));
		});
	}

	public void TriggerHideAnimation() {
		if (!gameObject.activeSelf) {
			if (animationTimer != null) {
				animationTimer.Invalidate();
				animationTimer = null;
			}
			return;
		}

		StoreShownPosition();

		float startProgress = hiddenProgress;

		DORVEZATimer.Reuse(ref animationTimer, hideDuration, (t) => {
			SetHiddenProgress(1f);
			gameObject.SetActive(false);
		}, (t) => {
			SetHiddenProgress(Mathf.Lerp(startProgress, 1f, DORVEZAEase.QuadIn(t.Progress)));
		});
	}

	void SetHiddenProgress(float progress) {
		hiddenProgress = progress;
		transform.localPosition = Vector3.LerpUnclamped(shownPosition, shownPosition + hiddenOffset, progress);
		transform.localRotation = Quaternion.Euler(0f, 0f, hiddenAngle * progress);
	}
}
