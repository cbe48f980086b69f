/*
 * The volcano of the game scene. At game over TriggerDisableAnimation moves it from its game
 * position by disabledOffset along the given curve; TriggerReturnToGameAnimation brings it back to
 * its game position over the given time and then calls onComplete (the round restarts from there).
 */
using UnityEngine;

public class KAGameVolcano : MonoBehaviour {

	public Vector3 disabledOffset = new Vector3(0f, -5f, 0f);

	DORVEZATimer animationTimer;

	Vector3 gamePosition;
	bool hasGamePosition;

	void Awake() {
		StoreGamePosition();
	}

	void StoreGamePosition() {
		if (!hasGamePosition) {
			gamePosition = transform.localPosition;
			hasGamePosition = true;
		}
	}

	public void TriggerDisableAnimation(float duration, AnimationCurve curve) {
		StoreGamePosition();
		MoveTo(gamePosition + disabledOffset, duration, curve, null);
	}

	public void TriggerReturnToGameAnimation(float duration, AnimationCurve curve, Callback onComplete) {
		StoreGamePosition();
		MoveTo(gamePosition, duration, curve, onComplete);
	}

	void MoveTo(Vector3 endPosition, float duration, AnimationCurve curve, Callback onComplete) {
		Vector3 startPosition = transform.localPosition;

		DORVEZATimer.Reuse(ref animationTimer, duration, (t) => {
			transform.localPosition = endPosition;

			if (onComplete != null) {
				onComplete();
			}
		}, (t) => {
			transform.localPosition = Vector3.LerpUnclamped(startPosition, endPosition, curve.Evaluate(t.Progress));
		});
	}
}
