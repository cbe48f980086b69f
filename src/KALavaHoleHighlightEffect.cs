/*
 * A glow laid over a lava hole to point it out (the tutorial shows it over a fallen quarter when a
 * fireball comes). Show fades it in over the given seconds and Hide fades it out, then gives it
 * back to its pool. The fades count real seconds, so they run through the tutorial's slow motion.
 */
using UnityEngine;

public class KALavaHoleHighlightEffect : MonoBehaviour {
	private DORVEZATimer fadeTimer;
	private float alpha;

	public void Show(float duration) {
		SetRenderersEnabled(true);
		Fade(1f, duration, null);
	}

	public void Hide(float duration) {
		Fade(0f, duration, (timer) => {
			SetRenderersEnabled(false);
			PrefabPool.Destroy(this);
		});
	}

	private void Fade(float toAlpha, float duration, System.Action<DORVEZATimer> onComplete) {
		float fromAlpha = alpha;
		DORVEZATimer.Reuse(ref fadeTimer, duration, (timer) => {
			SetAlpha(toAlpha);
			if (onComplete != null) {
				onComplete(timer);
			}
		}, (timer) => {
			SetAlpha(Mathf.Lerp(fromAlpha, toAlpha, timer.Progress));
		}, true, true);
	}

	private void SetAlpha(float newAlpha) {
		alpha = newAlpha;
		foreach (Renderer effectRenderer in GetComponentsInChildren<Renderer>(true)) {
			Color color = effectRenderer.material.color;
			color.a = newAlpha;
			effectRenderer.material.color = color;
		}
	}

	private void SetRenderersEnabled(bool isEnabled) {
		foreach (Renderer effectRenderer in GetComponentsInChildren<Renderer>(true)) {
			effectRenderer.enabled = isEnabled;
		}
	}
}
