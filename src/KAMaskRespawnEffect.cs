/*
 * The glow that carries a collected mask's power to a fallen platform quarter. Each time its pool
 * hands it out it opens at full size; Close shrinks it to a small spark over a moment while KAMask
 * moves it to the piece it revives, after which KAMask gives it back to the pool.
 */
using UnityEngine;

public class KAMaskRespawnEffect : MonoBehaviour {
	private const float CloseDuration = 0.3f;
	private const float ClosedScale = 0.4f;

	private Vector3 openScale;
	private DORVEZATimer closeTimer;

	private void Awake() {
		openScale = transform.localScale;
	}

	// Sent by PrefabPool when it hands the effect out.
	private void OnSpawn() {
		if (closeTimer != null) {
			closeTimer.Invalidate();
		}
		transform.localScale = openScale;
	}

	public void Close() {
		Transform effectTransform = transform;
		Vector3 fromScale = effectTransform.localScale;
		Vector3 toScale = openScale * ClosedScale;
		DORVEZATimer.Reuse(ref closeTimer, CloseDuration, (timer) => {
			effectTransform.localScale = toScale;
		}, (timer) => {
			effectTransform.localScale = Vector3.Lerp(fromScale, toScale, DORVEZAEase.QuadOut(timer.Progress));
		});
	}
}
