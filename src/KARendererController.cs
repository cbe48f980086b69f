/*
 * Enables its sibling Renderer only while KAGameStateManager counts activeState as active, which
 * includes Loading. Awake applies the current state at once, and OnDestroy unsubscribes.
 */
using UnityEngine;

public class KARendererController : MonoBehaviour 
{
	// Fields
	private bool componentChecked;
	protected Renderer _component;

	// Editor Fields
	public KAGameState activeState = KAGameState.Game;


	//// Properties
	protected Renderer component {
		get {
			// componentChecked limits the lookup to one GetComponent call when no Renderer is
			// attached.
			if(_component == null && !componentChecked) {
				_component = GetComponent<Renderer>();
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
			component.enabled = KAGameStateManager.IsActiveState(activeState);
		}
	}
}
