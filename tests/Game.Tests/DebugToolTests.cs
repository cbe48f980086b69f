/* The debug tools as the start's game scene holds them: they run through the boot without a fault, the score debug's SEND posts its score as the high score, the screen info's Main Menu reboots through the first scene to the menu, and two fingers on the screen make the scene changer load the loading screen. The game's debug logs page in the variable viewer, each console's buttons answer under its own name, the physics debug hides the ball's collider sprite and the hierarchy dump lists every object's components; the debug text lists an instance's properties and an array's null element. */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DebugToolTests : World {
	[Fact]
	public void ScoreDebugPostsTheHighScoreScreenInfoReturnsToTheMenuAndTwoFingersChangeTheScene() {
		List<string> faults = new List<string>();
		List<KAGameState> states = new List<KAGameState>();
		Action<LogType, string> listen = (type, text) => {
			if (type == LogType.Exception || type == LogType.Error) {
				faults.Add(text);
			}
		};
		KAGameStateManager.KAGameStateEvent changed = state => states.Add(state);
		Engine.LogReceived += listen;
		try {
			Boot();

			KAStats.HighScore = 42;
			Engine.PressGuiButton("SEND");
			Engine.Frame();
			Assert.Equal(0, KAStats.HighScore);
			Assert.Empty(faults);

			KAGameStateManager.OnGameStateChange += changed;
			Engine.PressGuiButton("Main Menu");
			Engine.RunFrames(400);
			Assert.Equal(new[] { KAGameState.Loading, KAGameState.Menu }, states);
			Assert.Single(UnityEngine.Object.FindObjectsOfType<ActivityTracker>()); // kept, not built again
			Assert.Empty(faults); // the game scene's push buttons still had their Button in OnDestroy

			Engine.Touch(100f, 500f);
			Engine.Frame();
			Assert.Equal("Main", Application.loadedLevelName);
			Engine.Touch(500f, 500f);
			Engine.Frame();
			Engine.Release();
			Assert.Equal("LoadingScreen", Application.loadedLevelName);
		} finally {
			Engine.LogReceived -= listen;
			KAGameStateManager.OnGameStateChange -= changed;
		}
	}

	[Fact]
	public void DebugLogsPageInTheViewerConsolesAnswerByNamePhysicsIsHiddenAndTheHierarchyIsDumped() {
		DORVEZA.Dbg.Variable.logs.Clear();
		Boot();

		Engine.Touch(100f, 700f);
		Engine.Frame();
		Engine.Drag(420f, 700f);
		Engine.Release();
		Engine.RunFrames(30);
		Assert.Contains(DORVEZA.Dbg.Variable.logs, log => log.Contains("Raw:"));
		int count = DORVEZA.Dbg.Variable.logs.Count;
		Engine.PressGuiButton("DebugVariableViewer/>");
		Engine.Frame();
		Engine.PressGuiButton("DebugVariableViewer/" + (count > 1 ? 2 : 1) + " / " + count);
		Engine.Frame();
		Assert.Empty(Engine.UnansweredGuiPresses);

		KAStats.HighScore = 42;
		Engine.PressGuiButton("FBAPIConsole/POST");
		Engine.PressGuiButton("FBAPIConsole/SEND");
		Engine.Frame();
		Assert.Equal(DORVEZA.Network.HTTPMethod.POST, UnityEngine.Object.FindObjectOfType<DORVEZA.FBook.FBAPIConsole>().httpMethod);
		Assert.Equal(42, KAStats.HighScore);

		Assert.False(GameObject.Find("Ball").GetComponent<SpriteRenderer>().enabled);
		Assert.Contains("Ball<UnityEngine.SpriteRenderer>.enabled = False", DORVEZAHierachyState.GetAllComponents());

		// The debug text lists an instance's own properties, and an array's null element as NULL.
		Assert.Contains("\nenabled = True,\n", DORVEZA.Dbg.Util.GetAllPropertiesAndFields(Singleton<KATutorialManager>.Instance));
		Assert.Contains("<b>NULL</b>", DORVEZA.Dbg.Util.GetRichText(new object[] { "Ball", null }));
	}
}
