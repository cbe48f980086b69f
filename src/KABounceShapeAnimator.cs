/*
 * Turns the ball's shapes as a whole (it sits between the ball and its shapes): "Spin" makes one
 * full turn about the vertical axis and "SpinReverse" one the other way, each from and back to the
 * rest rotation. PlayRandomAnimation picks one of them; StopAnimation leaves the shapes where they
 * are for the caller to set.
 */
using UnityEngine;

public class KABounceShapeAnimator : MonoBehaviour {
	private const float AnimationDuration = 0.4f;
	private static readonly string[] animationNames = { "Spin", "SpinReverse" };

	private bool playing;
	private float turn;
	private float elapsed;

	public void PlayAnimationWithName(string animationName) {
		if (animationName == "Spin") {
			turn = 360f;
		}
		else if (animationName == "SpinReverse") {
			turn = -360f;
		}
		else {
			Debug.LogWarning("KABounceShapeAnimator has no animation named " + animationName);
			return;
		}
		elapsed = 0f;
		playing = true;
	}

	public void PlayRandomAnimation() {
		PlayAnimationWithName(animationNames[Random.Range(0, animationNames.Length)]);
	}

	public void StopAnimation() {
		playing = false;
	}

	private void Update() {
		if (!playing) {
			return;
		}
		elapsed += Time.deltaTime;
		float progress = Mathf.Clamp01(elapsed / AnimationDuration);
		transform.localRotation = Quaternion.Euler(0f, turn * DORVEZAEase.QuadOut(progress), 0f);
		if (progress >= 1f) {
			playing = false;
			transform.localRotation = Quaternion.identity;
		}
	}
}
