/*
 * Clears the sibling PrefabPoolComponent each time the game state changes to clearState.
 */
using UnityEngine;

[RequireComponent(typeof(PrefabPoolComponent))]
public class KAGameStatePrefabPoolClearer : MonoBehaviour 
{
    // Fields
    private PrefabPoolComponent _prefabPoolComponent;
    public KAGameState clearState = KAGameState.Game;

    //// Properties
    public PrefabPoolComponent prefabPoolComponent {
        get {
            if(_prefabPoolComponent == null) {
                _prefabPoolComponent = GetComponent<PrefabPoolComponent>();
            }

            return _prefabPoolComponent;
        }
    }

    /// <summary>
    /// Always reports false, and assigned values are discarded.
    /// </summary>
    public bool IsStatic {
        get {
            return false;
        }
        set {
        }
    }

    /// <summary>
    /// Unlike the other state controllers, Awake does not apply the current state, so a clear
    /// happens only on a change into clearState and not when the game is already in it.
    /// </summary>
    void Awake() {
        KAGameStateManager.OnGameStateChange += HandleOnGameStateChange;
    }

    void OnDestroy() {
        KAGameStateManager.OnGameStateChange -= HandleOnGameStateChange;
    }

    private void HandleOnGameStateChange(KAGameState gameState) {
        if(clearState == gameState) {
            prefabPoolComponent.Clear();
        }
    }
}
