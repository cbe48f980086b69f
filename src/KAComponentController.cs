/*
 * Base for controllers that enable a sibling Behaviour of type T only while KAGameStateManager
 * counts activeState as active. Awake subscribes to state changes and applies the current state at
 * once, and OnDestroy unsubscribes. Subclasses choose T and may override SetComponentEnabled.
 */
using UnityEngine;

public class KAComponentController<T> : MonoBehaviour where T : Behaviour
{
	// Fields
	private bool componentChecked;
	protected T _component;

    // Editor Fields
    public KAGameState activeState = KAGameState.Game;
		

	//// Properties
	protected T component {
		get {
			// componentChecked limits the lookup to one GetComponent call when no T is attached,
			// so a missing component is not searched for on every state change.
			if(_component == null && !componentChecked) {
				_component = GetComponent<T>();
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
			SetComponentEnabled(KAGameStateManager.IsActiveState(activeState));
		}
	}

    protected virtual void SetComponentEnabled(bool isEnabled) {
        component.enabled = isEnabled;
    }
}
