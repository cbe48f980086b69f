/*
 * Lets its sibling ParticleSystem emit only while the game state equals activeState, checked in
 * Awake and on every state change. Unlike the other controllers, Loading gets no exception here.
 */
using UnityEngine;

public class KAParticleController : MonoBehaviour 
{
	// Fields
	private bool componentChecked;
	protected ParticleSystem _component;

	// Editor Fields
	public KAGameState activeState = KAGameState.Game;
		

	//// Properties
	protected ParticleSystem component {
		get {
			if(_component == null && !componentChecked) {
				_component = GetComponent<ParticleSystem>();
				componentChecked = true;
			}

			return _component;
		}
	}
		

	void Awake() {
		KAGameStateManager.OnGameStateChange += HandleOnGameStateChange;
		HandleOnGameStateChange(KAGameStateManager.GameState);
	}

	void OnDestroy() {
		KAGameStateManager.OnGameStateChange -= HandleOnGameStateChange;
	}
		
	private void HandleOnGameStateChange(KAGameState gameState) {
		if(component != null) {
            component.playOnAwake = activeState == gameState;
			component.enableEmission = activeState == gameState;

			// Entering the state starts playback if it is stopped; leaving the state only turns
			// emission off, so particles already alive finish.
			if (!component.isPlaying && activeState == gameState) {
				component.Play ();
			}
		}
	}
}
