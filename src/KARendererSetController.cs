/*
 * Sets the Enabled flag of its sibling RendererSet only while KAGameStateManager counts
 * activeState as active, which includes Loading. Awake applies the current state at once, and
 * OnDestroy unsubscribes.
 */
using UnityEngine;

public class KARendererSetController : MonoBehaviour 
{
	// Fields
	private bool componentChecked;
	protected RendererSet _component;

	// Editor Fields
	public KAGameState activeState = KAGameState.Game;


	//// Properties
	protected RendererSet component {
		get {
			// componentChecked limits the lookup to one GetComponent call when no RendererSet is
			// attached.
			if(_component == null && !componentChecked) {
				_component = GetComponent<RendererSet>();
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
			component.Enabled = KAGameStateManager.IsActiveState(activeState);
		}
	}
}
