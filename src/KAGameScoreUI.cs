/*
 * The score display on the game screen. SetColor tints its score graphics; at game over
 * TransitionToGameOver slides it by gameOverOffset and fades it out along the given curve, and
 * ResetToGame puts it straight back, fully shown, where it stood in the game. SetVisible shows or
 * hides it (the tutorial hides it while its reward effect plays).
 */
using UnityEngine;
using UnityEngine.UI;

public class KAGameScoreUI : MonoBehaviour {

	public Graphic[] scoreGraphics = new Graphic[0];

	public Vector3 gameOverOffset = new Vector3(0f, 300f, 0f);

	DORVEZATimer transitionTimer;

	Vector3 gamePosition;
	bool hasGamePosition;

	Color scoreColor = Color.white;
	float fade = 1f;

	public bool IsVisible {
		get {
			return gameObject.activeSelf;
		}
	}

	void Awake() {
		StoreGamePosition();
	}

	void StoreGamePosition() {
		if (!hasGamePosition) {
			gamePosition = transform.localPosition;
			hasGamePosition = true;
		}
	}

	public void SetVisible(bool isVisible) {
		gameObject.SetActive(isVisible);
	}

	public void SetColor(Color color) {
		scoreColor = color;
		ApplyColor();
	}

	void ApplyColor() {
		Color faded = scoreColor;
		faded.a *= fade;

		for (int i = 0; i < scoreGraphics.Length; i++) {
			scoreGraphics[i].color = faded;
		}
	}

	public void TransitionToGameOver(float duration, AnimationCurve curve) {
		StoreGamePosition();

		Vector3 endPosition = gamePosition + gameOverOffset;

		DORVEZATimer.Reuse(ref transitionTimer, duration, (t) => {
			SetTransitionProgress(endPosition, 1f);
		}, (t) => {
			SetTransitionProgress(endPosition, curve.Evaluate(t.Progress));
		});
	}

	void SetTransitionProgress(Vector3 endPosition, float progress) {
		transform.localPosition = Vector3.LerpUnclamped(gamePosition, endPosition, progress);
		fade = Mathf.Clamp01(1f - progress);
		ApplyColor();
	}

	public void ResetToGame() {
		StoreGamePosition();

		if (transitionTimer != null) {
			transitionTimer.Invalidate();
			transitionTimer = null;
		}

		transform.localPosition = gamePosition;
		fade = 1f;
		ApplyColor();
	}
}
