/*
 * Raises the object's local position from a fixed default to height endY over duration when
 * Trigger runs, and snaps it back to the default when the game state becomes CoinRush.
 * TriggerWithDelay waits before starting the same move.
 */
using UnityEngine;
using System.Collections;

public class KAGameOverTransitionCamera : MonoBehaviour 
{
	// Fields
    public float endY = 10.5f;
	public float duration = 0.5f;
	private Vector3 defaultPosition;

	void Awake() {
		defaultPosition = new Vector3(22.0f, 9.8f, -22.0f);
		KAGameStateManager.OnGameStateChange += HandleOnGameStateChange;
	}

	void OnDestroy() {
		KAGameStateManager.OnGameStateChange -= HandleOnGameStateChange;
	}

	private void HandleOnGameStateChange (KAGameState gameState) {
		if (gameState == KAGameState.CoinRush) {
			transform.localPosition = defaultPosition;
		}
    }

	public void TriggerWithDelay(float delay) {
		StartCoroutine(_TriggerWithDelay(delay));
	}

	private IEnumerator _TriggerWithDelay(float delay) {
		yield return new WaitForSeconds(delay);
		Trigger();
	}

    public void Trigger() {
		// Only y changes while x and z stay at the default, so with the default values the object
		// rises from 9.8 to 10.5.
		Vector3 endPosition = defaultPosition;
		endPosition.y = endY;

		System.Action<DORVEZATimer> lerp = (t) => {
			transform.localPosition = DORVEZAMath.Lerp(defaultPosition, endPosition, DORVEZAEase.QuadIn(t.Progress));
		};

		DORVEZATimer timer = new DORVEZATimer(duration, (t) => {
		}, lerp);
	}
}
