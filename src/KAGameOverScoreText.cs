/*
 * The large gold score on the end screen. UpdateScoreText writes the round's score into its
 * labels; TriggerImpactAnimation shows them and slams them down from impactScale to full size,
 * then calls back; TriggerOffscreenAnimation slides them off by offscreenOffset along a curve and
 * hides them; SetTextEnabled shows or hides the labels at once.
 */
using UnityEngine;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;

public class KAGameOverScoreText : MonoBehaviour {

	public Text[] scoreTexts = new Text[0];

	public float impactDuration = 0.35f;
	public float impactScale = 3f;

	public Vector3 offscreenOffset = new Vector3(0f, -1200f, 0f);

	DORVEZATimer animationTimer;

	Vector3 restPosition;
	bool hasRestPosition;

	void Awake() {
		StoreRestPosition();
	}

	void StoreRestPosition() {
		if (!hasRestPosition) {
			restPosition = transform.localPosition;
			hasRestPosition = true;
		}
	}

	public void UpdateScoreText() {
		string scoreString = DORVEZANumber.FormattedNumberString(KAStats.CurrentScore);

		for (int i = 0; i < scoreTexts.Length; i++) {
			scoreTexts[i].text = scoreString;
		}
	}

	public void SetTextEnabled(bool isEnabled) {
		for (int i = 0; i < scoreTexts.Length; i++) {
			scoreTexts[i].enabled = isEnabled;
		}
	}

	public void TriggerImpactAnimation(Callback onComplete) {
		StoreRestPosition();

		transform.localPosition = restPosition;
		transform.localScale = Vector3.one * impactScale;
		SetTextEnabled(true);

		DORVEZATimer.Reuse(ref animationTimer, impactDuration, (t) => {
			transform.localScale = Vector3.one;

			if (onComplete != null) {
				onComplete();
			}
		}, (t) => {
			transform.localScale = Vector3.one * Mathf.Lerp(impactScale, 1f, DORVEZAEase.QuadIn(t.Progress));
		});
	}

	public void TriggerOffscreenAnimation(float duration, AnimationCurve curve) {
		StoreRestPosition();

		Vector3 startPosition = transform.localPosition;
		Vector3 endPosition = restPosition + offscreenOffset;

		DORVEZATimer.Reuse(ref animationTimer, duration, (t) => {
			SetTextEnabled(false);
			transform.localPosition = restPosition;
			transform.localScale = Vector3.one;
		}, (t) => {
			transform.localPosition = Vector3.LerpUnclamped(startPosition, endPosition, curve.Evaluate(t.Progress));
		});
	}
}
