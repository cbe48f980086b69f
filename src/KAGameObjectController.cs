/*
 * Activates its GameObject as soon as the game state becomes activeState, and deactivates it delay
 * seconds after the state changes away. Awake subscribes and applies the current state
 * immediately.
 */
using UnityEngine;
using System.Collections;

public class KAGameObjectController : MonoBehaviour 
{
	// Editor Fields
	public KAGameState activeState = KAGameState.Game;
	public float delay = 1.0f;
		

	void Awake() {
        KAGameStateManager.OnGameStateChange += HandleOnGameStateChange;

		HandleOnGameStateChange(KAGameStateManager.GameState);
	}

	void OnDestroy() {
		KAGameStateManager.OnGameStateChange -= HandleOnGameStateChange;
	}
		
	private void HandleOnGameStateChange(KAGameState gameState) {
		bool isActive = activeState == gameState;
		SetActive(isActive, isActive ? 0.0f : delay); 
	}

	private void SetActive(bool isActive, float? delay = null) {
		// Cancels any pending delayed change, so re-entering activeState within the delay keeps
		// the object active.
		StopAllCoroutines();
		if(!delay.HasValue || delay.Value <= 0.0f) {
			gameObject.SetActive(isActive);
		}
		else {
			StartCoroutine(SetActiveWithDelay(isActive, delay.Value));
		}
	}

	private IEnumerator SetActiveWithDelay(bool isActive, float delay) {
		yield return new WaitForSeconds(delay);
		gameObject.SetActive(isActive);
	}
}
