/*
 * Lists game states, with None as the zero default value.
 */
using UnityEngine;

public enum KAGameState{
	None,
	Menu,
	Game,
	CoinRush,
	MoonReached,
	EndScreen,
	Loading
}
