/*
 * Holds the game's single current state, which starts as Loading, and the state before it. It
 * raises OnGameStateChange whenever SetGameState switches to a different state; setting the same
 * state again does nothing.
 */
using UnityEngine;

public static class KAGameStateManager 
{
	// Delegates
	public delegate void KAGameStateEvent(KAGameState gameState);


	// Fields
	public static event KAGameStateEvent OnGameStateChange;


	private static KAGameState previousGameState;
	private static KAGameState currentGameState = KAGameState.Loading;

	//// Properties
	public static KAGameState GameState {
		get {
			return currentGameState;
		}
	}

	public static KAGameState PreviousGameState {
		get {
			return previousGameState;
		}
	}

	public static bool IsGame {
		get {
			return GameState == KAGameState.Game;
		}
	}

	public static bool IsMenu {
		get {
			return GameState == KAGameState.Menu;
		}
	}
		

	public static void SetGameState(KAGameState newGameState) {
		if(currentGameState != newGameState) {
            Debug.Log(string.Format("GameState {0} => {1}", currentGameState, newGameState));

			previousGameState = currentGameState;
			currentGameState = newGameState;

            if(OnGameStateChange != null) {
                OnGameStateChange(currentGameState);
            }
		}
	}

	public static bool IsActiveState(KAGameState activeState) {
		// Loading counts as active for every state, so controllers that use this check keep their
		// components enabled while loading; with Menu current, only an activeState of Menu passes.
		return currentGameState == activeState || currentGameState == KAGameState.Loading;
	}
}
