/* The ground the jobs rest on: the game state and the saved data. */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CoreTests : World {
	class KeyListener : IGLTDataResponder {
		public int heard;
		public string DataKey { get { return "coins"; } }
		public void OnDataChanged() { heard++; }
	}

	/// <summary>
	/// The listener subscribes only after the state is first set to Loading, so the first Menu is a
	/// real change whatever state an earlier test left behind.
	/// </summary>
	[Fact]
	public void GameStateChangeIsRaisedOncePerRealChange() {
		List<KAGameState> seen = new List<KAGameState>();
		KAGameStateManager.KAGameStateEvent listener = state => seen.Add(state);
		KAGameStateManager.SetGameState(KAGameState.Loading);
		KAGameStateManager.OnGameStateChange += listener;
		try {
			KAGameStateManager.SetGameState(KAGameState.Menu);
			// This is the same state a second time, and the test expects no second event for it.
			KAGameStateManager.SetGameState(KAGameState.Menu);
			KAGameStateManager.SetGameState(KAGameState.Game);
		} finally {
			KAGameStateManager.OnGameStateChange -= listener;
		}
		Assert.Equal(new[] { KAGameState.Menu, KAGameState.Game }, seen);
		// After Menu and then Game, the previous state is the one replaced last, which is Menu.
		Assert.Equal(KAGameState.Menu, KAGameStateManager.PreviousGameState);
	}

	[Fact]
	public void BasicDataWritesDefaultsAndTellsResponders() {
		// GetInt on a missing key is expected to return the given default and also store it, so
		// HasKey turns true.
		Assert.False(PlayerPrefs.HasKey("lives"));
		Assert.Equal(5, DORVEZABasicData.GetInt("lives", 5));
		Assert.True(PlayerPrefs.HasKey("lives"));

		KeyListener listener = new KeyListener();
		DORVEZABasicData.RegisterDataResponder(listener);
		try {
			DORVEZABasicData.SetInt("coins", 12);
			DORVEZABasicData.SetInt("lives", 4);
		} finally {
			DORVEZABasicData.UnregisterDataResponder(listener);
		}
		// The listener's DataKey is coins, so the coins write is expected to reach it and the
		// lives write is not.
		Assert.Equal(1, listener.heard);
	}
}
