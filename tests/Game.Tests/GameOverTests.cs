/* The end of a round and what hangs on it, in the started game: the end screen with the round's score and a beaten high
 * score saved, play again spending a life (the error modal without one, no ad being ready) and leaving no end-of-round
 * overlay over the next round, the coin rush at its trigger score and back with its coins, turbo mode doubling the score
 * step and the game speed, and the share image rendered once onto the polaroid. */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class GameOverTests : World {
	public GameOverTests() {
		ForgetDestroyedListeners();
		UnityEngine.Random.InitState(7);
		CHGameManager.PerfectBounceCount = 0;
		CHGameManager.RestartedFromEndScreen = false;
		SetAutoPlayOverride(false);
		if (KATurboManager.TurboMode) {
			KATurboManager.TriggerTurboModeDeactivated();
		}
		// A returning player: the tutorial was done in an earlier session.
		KATutorial.Enabled = false;
	}

	public override void Dispose() {
		SetAutoPlayOverride(false);
		if (KATurboManager.TurboMode) {
			KATurboManager.TriggerTurboModeDeactivated();
		}
		if (GLTUI.IsScreenLoaded<KAErrorModal>() && GLTUI.GetScreen<KAErrorModal>().IsVisible) {
			GLTUI.GetScreen<KAErrorModal>().Hide(true);
		}
		ScreenScene.Forget();
		base.Dispose();
	}

	/// A script that subscribes to a static event after its Awake and does not unsubscribe in OnDestroy (the tutorial
	/// manager's OnPlatformPieceLost in the fire-avoid stage) leaves its handler behind when an earlier test's world
	/// is destroyed; a new run of the app has none. Drops the handlers of destroyed scripts.
	static void ForgetDestroyedListeners() {
		foreach (Type type in typeof(CHGameManager).Assembly.GetTypes()) {
			if (type.ContainsGenericParameters) {
				continue;
			}
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (!typeof(Delegate).IsAssignableFrom(field.FieldType) || field.IsInitOnly || !(field.GetValue(null) is Delegate handlers)) {
					continue;
				}
				Delegate kept = null;
				foreach (Delegate handler in handlers.GetInvocationList()) {
					if (!(handler.Target is UnityEngine.Object script) || script != null) {
						kept = Delegate.Combine(kept, handler);
					}
				}
				field.SetValue(null, kept);
			}
		}
	}

	/// Lets the game play itself (the debug auto play that still scores) from the ball's present shape on, or stops it,
	/// by the cheats' button among the debug tools.
	static void AutoPlay(bool on) {
		if (CHGameManager.IsAutoPlayOverride != on) {
			Engine.PressGuiButton("Auto Play");
			Engine.Frame();
			Assert.Equal(on, CHGameManager.IsAutoPlayOverride);
		}
		if (on) {
			Turn(CHGameManager.Ball.CurrentShape.type);
		}
	}

	static void SetAutoPlayOverride(bool on) {
		typeof(CHGameManager).GetField("AutoPlayOverride", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, on);
	}

	static void RunUntil(Func<bool> done, int frames) {
		for (int i = 0; i < frames && !done(); i++) {
			Engine.Frame();
		}
		Assert.True(done(), "not reached within " + frames + " frames");
	}

	/// Boots to the menu, presses play and, when the ball drops for its first match, turns the platform's piece of
	/// the ball's colour under it as the player would; returns once that bounce has ended the opening match.
	static void StartRound() {
		Boot();
		Play();
	}

	static void Play() {
		Program.Click("playButton");
		RunUntil(() => KATutorialManager.TutorialStage == KATutorialStage.ShapeMatch, 300);
		Turn(CHGameManager.Ball.CurrentShape.type);
		RunUntil(() => !KATutorialManager.IsTutorialRunning, 300);
	}

	static void Turn(CHMatchType type) {
		CHPlatform platform = CHGameManager.Platform;
		platform.SetPlatformAngle(platform.GetPieceWithType(type).pieceIndex * 90, false);
	}

	/// Ends the round as losing the last piece does, and waits for the end screen to show and settle.
	static KAEndScreenOverlay EndRound() {
		CHGameManager.TriggerGameOverSegue();
		RunUntil(() => GLTUI.IsScreenVisible<KAEndScreenOverlay>(), 400);
		KAEndScreenOverlay end = GLTUI.GetScreen<KAEndScreenOverlay>();
		RunUntil(() => !end.endScreenAnimationController.IsAnimating, 200);
		return end;
	}

	static int Score() {
		object manager = typeof(CHGameManager).GetField("scoreManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(CHGameManager.Instance);
		return ((CHScoreManager)manager).Score;
	}

	/// Presses the screen's button of that name as a finger does (several screens have a PlayButton).
	static void Press(DORVEZAScreen screen, string name) {
		foreach (Transform t in screen.GetComponentsInChildren<Transform>(true)) {
			if (t.name == name) {
				foreach (IPointerClickHandler handler in t.GetComponents<IPointerClickHandler>()) {
					handler.OnPointerClick(new PointerEventData(null));
				}
				return;
			}
		}
		Assert.Fail(screen.name + " has no " + name);
	}

	[Fact]
	public void RoundPlayedToItsEndShowsTheEndScreenWithItsScoreAndSavesTheBeatenHighScore() {
		List<string> logs = new List<string>();
		Action<LogType, string> heard = (type, text) => logs.Add(text);
		Engine.LogReceived += heard;
		KAStats.HighScore = 1;
		StartRound();
		AutoPlay(true);
		RunUntil(() => Score() >= KAHatUnlockManager.hatUnlockData[0].score, 1200);
		AutoPlay(false);
		RunUntil(() => GLTUI.IsScreenVisible<KAEndScreenOverlay>(), 1500);
		Engine.RunFrames(240);

		int score = Score();
		KAEndScreenOverlay end = GLTUI.GetScreen<KAEndScreenOverlay>();
		Assert.Equal(score, KAStats.CurrentScore);
		Assert.True(KAStats.BeatHighscore);
		Assert.Equal("NEW HIGH SCORE", end.scoreLabel.text);
		UnityEngine.UI.Text gold = Assert.Single(end.endScreenAnimationController.goldScoreText.scoreTexts);
		Assert.True(gold.isActiveAndEnabled);
		Assert.Equal(score.ToString(), gold.text);
		Assert.Equal(0f, GLTUI.GetScreen<KAGameUIScreen>().scoreLabel.color.a);
		Assert.False(end.topScoreObject.activeSelf);
		Assert.Equal(score, PlayerPrefs.GetInt(KANO.Stat.HighScore));

		// The revealed hat's achievement is kept for the signed-in player, and the menu's achievements show it.
		string achievement = KAHatUnlockManager.hatUnlockData[0].m_GooglePlayAchievementID;
		Assert.Contains("Google play report progress for id " + achievement + ", success: True", logs);
		Press(end, "MenuButton");
		Engine.RunFrames(300);
		Program.Click("AchievementsButton");
		Engine.Frame();
		Engine.LogReceived -= heard;
		Assert.Contains(logs, line => line.StartsWith("Social.ShowAchievementsUI: 1 achievement(s)") && line.Contains(achievement + ": 100%"));
	}

	[Fact]
	public void PlayAgainFromTheEndScreenSpendsALifeAndWithoutOneShowsTheErrorModal() {
		KAStats.HighScore = 5;
		StartRound();
		KAEndScreenOverlay end = EndRound();
		Assert.False(KAStats.BeatHighscore);
		Assert.True(end.topScoreObject.activeSelf);
		Assert.Equal(5, KAStats.HighScore);

		while (KALifeManager.UseLife()) {
		}
		Press(end, "PlayButton");
		Engine.RunFrames(5);
		KAErrorModal error = GLTUI.GetScreen<KAErrorModal>();
		Assert.True(error.IsVisible && end.IsVisible);
		Assert.Equal(0, KALifeManager.Count);
		Press(error, "CloseButton");
		Engine.RunFrames(20); // the modal slides out
		Assert.False(error.IsVisible || DORVEZAModal.ModalDisplayed);

		KALifeManager.GetLifeRefill();
		Press(end, "PlayButton");
		Assert.Equal(2, KALifeManager.Count);
		Assert.Equal(DORVEZA.Analytics.GameSession.SessionStartRestart, KAStats.SessionStartAction);
		RunUntil(() => !end.IsVisible, 300);
		Assert.False(GLTUI.IsScreenVisible<KAGameOverOverlay>());
		Assert.Equal(KAGameState.Game, KAGameStateManager.GameState);
		Assert.Equal(0, Score());
		// The polaroid that the end screen was still to reveal is not, nor is its share image rendered.
		Engine.RunFrames(150);
		Assert.Null(UnityEngine.Object.FindObjectOfType<KAShareImageSceneManager>().renderCamera.GetComponent<RenderOnceCamera>());
	}

	[Fact]
	public void CoinRushStartsAtItsTriggerScoreAndReturnsToTheRoundWithTheRushCoinsAdded() {
		List<KAGameState> states = new List<KAGameState>();
		int scoreBack = -1;
		KAGameStateManager.KAGameStateEvent listener = state => {
			states.Add(state);
			if (state == KAGameState.Game && CHGameManager.Exists) {
				scoreBack = Score();
			}
		};
		StartRound();
		KAGameStateManager.OnGameStateChange += listener;
		try {
			int trigger = KACoinRushManager.GetCoinRushTriggerScore(CHGameManager.CompletedCoinRushCount);
			CHGameManager.AddPoints(trigger - 1);
			AutoPlay(true);
			RunUntil(() => KAGameStateManager.GameState == KAGameState.CoinRush, 600);
			int scoreAtRush = Score();
			Assert.InRange(scoreAtRush, trigger, trigger + 8);
			Assert.NotNull(GameObject.Find("RushShape"));
			Assert.False(CHGameManager.Ball.gameObject.activeSelf || CHGameManager.Platform.gameObject.activeSelf);

			RunUntil(() => KAGameStateManager.GameState == KAGameState.Game, 900);
			Engine.Frame();
			Assert.Equal(new[] { KAGameState.CoinRush, KAGameState.MoonReached, KAGameState.Game }, states);
			Assert.InRange(KACoinRushManager.RushCoinsCollected, 1, 100);
			Assert.Equal(scoreAtRush + KACoinRushManager.RushCoinsCollected, scoreBack);
			Assert.Equal(1, CHGameManager.CompletedCoinRushCount);
			Assert.Null(GameObject.Find("RushShape"));
			Assert.True(CHGameManager.Platform.gameObject.activeSelf);
		} finally {
			KAGameStateManager.OnGameStateChange -= listener;
		}
	}

	[Fact]
	public void CoinRushDueWhenTheRoundEndsDoesNotComeInTheNextRound() {
		StartRound();
		int trigger = KACoinRushManager.GetCoinRushTriggerScore(CHGameManager.CompletedCoinRushCount);
		CHGameManager.AddPoints(trigger - 1);
		// The shapes after the bounce that reaches it are fireballs (the tutorial's switch), which hold the rush off.
		FieldInfo forceFireballs = typeof(KATutorialManager).GetField("_ForceFireballSpawn", BindingFlags.NonPublic | BindingFlags.Static);
		forceFireballs.SetValue(null, true);
		AutoPlay(true);
		RunUntil(() => Score() >= trigger, 300);
		AutoPlay(false);
		KAEndScreenOverlay end = EndRound();
		Press(end, "PlayButton");
		RunUntil(() => !end.IsVisible, 300);
		AutoPlay(true);
		for (int i = 0; i < 600; i++) {
			Engine.Frame();
			Assert.NotEqual(KAGameState.CoinRush, KAGameStateManager.GameState);
		}
		Assert.True(Score() > 0);
	}

	[Fact]
	public void TurboSwitchedOnInTheMenuDoublesTheRoundsScoreStepAndGameSpeed() {
		KASettings.UnlockFullGame(); // turbo needs the full game, which cannot be bought here
		Boot();
		Engine.Touch(100f, 700f);
		Engine.Frame();
		Engine.Drag(420f, 700f);
		Engine.Frame();
		Engine.Release();
		Engine.RunFrames(60);
		Engine.Touch(123f, 174f);
		Engine.Frame();
		Engine.Release();
		RunUntil(() => KATurboManager.TurboMode, 120);

		Play();
		Assert.Equal(2, CHGameManager.ScoreMultiplierTurboAffected);
		int before = Score();
		CHGameManager.AddPoints(1);
		Assert.Equal(before + 2, Score());
		Assert.Equal(2f, CHGameManager.GameSpeed());
	}

	[Fact]
	public void ShareImageIsRenderedOnceOntoThePolaroid() {
		StartRound();
		CHGameManager.AddPoints(12);
		KAPolaroid polaroid = EndRound().polaroidAnimationController.polaroid;
		RunUntil(() => polaroid.photo.texture != null, 300);
		KAShareImageSceneManager share = UnityEngine.Object.FindObjectOfType<KAShareImageSceneManager>();
		Camera renderCamera = share.renderCamera;
		Assert.NotNull(renderCamera.GetComponent<RenderOnceCamera>());
		Assert.False(renderCamera.enabled);
		Assert.Same(KAShareImageSceneManager.ShareTexture, polaroid.photo.texture);
		Assert.True(polaroid.photo.enabled);
	}
}
