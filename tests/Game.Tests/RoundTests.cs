/* The boot and the round through the start's scenes: entry -> LoadingScreen -> Main -> Menu with the
 * screens loaded; the out-of-lives modal's purchases failing unpaid; in a round, bounces on the shape's colour scoring and a
 * perfect one raising the multiplier, bounces on other colours ending the round with the death recorded, a drag's momentum
 * snapping to a piece, a long drag spinning with its whole speed, no spin counted as a spin starts, the older momentum
 * controller left still by a one-frame tap, a coin burnt by a fireball, a mask collected reviving a piece, pause with the
 * resume countdown, and restart from pause spending a life. */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public partial class RoundTests : World {
	int bounces;

	public RoundTests() {
		CHGameManager.PerfectBounceCount = 0;
		CountlyManager.Clear();
		UnityEngine.Random.InitState(7);
		CHGameManager.OnShapeBounced += CountBounce;
	}

	/// The timers stop first: a time flow under way (the mask's) would hold off the next test's pause.
	public override void Dispose() {
		CHGameManager.OnShapeBounced -= CountBounce;
		DORVEZATimerManager.RemoveAllTimers();
		base.Dispose();
	}

	void CountBounce() {
		bounces++;
	}

	static void RunUntil(Func<bool> done, int frames) {
		for (int i = 0; i < frames && !done(); i++) {
			Engine.Frame();
		}
		Assert.True(done(), "not reached within " + frames + " frames");
	}

	/// Boots with the tutorial marked done as the game saves it, presses play and turns the platform
	/// to the shape the short match stage asks for; returns once the round runs.
	void StartRound() {
		KATutorial.Enabled = false;
		Boot();
		Program.Click("playButton");
		RunUntil(() => KATutorialManager.TutorialStage == KATutorialStage.ShapeMatch, 300);
		Turn(CHGameManager.Ball.CurrentShape.type);
		RunUntil(() => !KATutorialManager.IsTutorialRunning, 200);
	}

	/// Turns the platform so that the piece of that colour faces the ball, off its centre by offset degrees.
	static void Turn(CHMatchType type, float offset = 0f) {
		CHPlatform platform = CHGameManager.Platform;
		platform.SetPlatformAngle(platform.GetPieceWithType(type).pieceIndex * 90 + offset, false);
	}

	/// Runs the round with the platform turned under each new shape (a fireball to a fallen piece) until done.
	static void PlayUntil(Func<bool> done, int frames) {
		for (int i = 0; i < frames && !done(); i++) {
			CHShape shape = CHGameManager.Ball.CurrentShape;
			CHPlatformPiece front = CHGameManager.Platform.CurrentPlatformPiece;
			if (shape.IsFireball ? front.IsRaised : shape.type != front.type) {
				Turn(shape.IsFireball ? CHGameManager.Platform.platformPieces.First(p => !p.IsRaised).type : shape.type);
			}
			Engine.Frame();
		}
		Assert.True(done(), "not reached within " + frames + " frames");
	}

	/// Turns the platform to a raised piece of another colour than the shape's and runs until that piece is lost.
	static void LoseAPiece() {
		CHBounceShape ball = CHGameManager.Ball;
		Turn(CHGameManager.Platform.platformPieces.First(p => p.IsRaised && p.type != ball.CurrentShape.type).type);
		int alive = ball.AliveShapeCount;
		RunUntil(() => ball.AliveShapeCount < alive, 300);
	}

	/// Sets the tutorial's switch that makes every new shape a fireball (a round's start clears it).
	static void ForceFireballs(bool on) {
		typeof(KATutorialManager).GetField("_ForceFireballSpawn", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, on);
	}

	static KACoin[] Coins() {
		return UnityEngine.Object.FindObjectsOfType<KACoin>();
	}

	void NextBounce() {
		int before = bounces;
		RunUntil(() => bounces > before, 300);
	}

	static int Score {
		get { return int.Parse(GLTUI.GetScreen<KAGameUIScreen>().scoreLabel.text); }
	}

	static Countly.Event Emitted(string key) {
		return CountlyManager.Emitted.LastOrDefault(e => e.Key == key);
	}

	// -- The boot --

	[Fact]
	public void BootGoesFromTheEntryThroughTheLoadingScreenToMainAndTheMenuWithTheScreensLoaded() {
		List<KAGameState> states = new List<KAGameState>();
		List<string> levels = new List<string>();
		KAGameStateManager.KAGameStateEvent listener = states.Add;
		KAGameStateManager.OnGameStateChange += listener;
		try {
			Scenes.Register();
			Engine.LoadScene(Scenes.Entry);
			for (int i = 0; i < 300; i++) {
				if (levels.LastOrDefault() != Application.loadedLevelName) {
					levels.Add(Application.loadedLevelName);
				}
				Engine.Frame();
			}
		} finally {
			KAGameStateManager.OnGameStateChange -= listener;
		}
		Assert.Equal(new[] { "Entry", "LoadingScreen", "Main" }, levels);
		Assert.Equal(new[] { KAGameState.Menu }, states);
		Assert.True(GLTUI.GetScreen<KAMainMenuScreen>().IsVisible);
		Assert.True(GLTUI.IsScreenLoaded<KAGameUIScreen>() && GLTUI.IsScreenLoaded<KAPauseScreen>() && GLTUI.IsScreenLoaded<KACountdownScreen>());
		Assert.False(GLTUI.GetScreen<KAGameUIScreen>().IsVisible);
		Assert.NotNull(CHGameManager.Platform);
	}

	[Fact]
	public void OutOfLivesPurchasesFailToTheErrorModalAndLeaveTheGameUnpaidAndTheLivesEmpty() {
		while (KALifeManager.UseLife()) {
		}
		Boot();
		foreach ((string button, string action) in new[] { ("UnlockButton", KANO.Event.OutOfLives_Premium_Failed), ("refillButton", KANO.Event.OutOfLives_Refill_Failed) }) {
			Program.Click("playButton");
			Engine.RunFrames(5);
			KAOutOfLivesModal outOfLives = GLTUI.GetScreen<KAOutOfLivesModal>();
			Assert.True(outOfLives.IsVisible);

			Program.Click(button);
			Engine.RunFrames(5);
			KAErrorModal error = GLTUI.GetScreen<KAErrorModal>();
			Assert.True(error.IsVisible);
			Assert.False(outOfLives.IsVisible);
			Assert.Equal(action, Emitted("out_of_lives_closed").Segmentation["action"]);
			error.OnCloseClicked();
			Engine.RunFrames(5);
		}
		Assert.False(KASettings.FullGame);
		Assert.Equal(0, KALifeManager.Count);
		Assert.Equal(KAGameState.Menu, KAGameStateManager.GameState);
	}

	// -- The round --


	[Fact]
	public void BounceOnTheShapesColourScoresAndAPerfectOneRaisesTheMultiplier() {
		StartRound();
		Turn(CHGameManager.Ball.CurrentShape.type, 15f);
		NextBounce();
		Engine.RunFrames(30);
		Assert.Equal(1, Score);
		Assert.Equal(1, CHGameManager.ScoreMultiplier);

		Turn(CHGameManager.Ball.CurrentShape.type);
		NextBounce();
		Engine.RunFrames(30);
		Assert.Equal(1, CHGameManager.PerfectBounceCount);
		Assert.Equal(2, CHGameManager.ScoreMultiplier);
		Assert.Equal(3, Score);
	}

	[Fact]
	public void BouncesOnOtherColoursLoseThePiecesAndEndTheRoundWithTheDeathRecorded() {
		StartRound();
		while (CHGameManager.Ball.AliveShapeCount > 1) {
			LoseAPiece();
		}
		Assert.True(CHGameManager.IsGameOverSegueRunning());
		Assert.Equal(KANO.Analytics.DeathByWrongPlatform, KAStats.SessionEndAction);
		Assert.Equal(KANO.Analytics.DeathByWrongPlatform, Emitted("GameSession").Segmentation["end_action"]);
		Assert.Equal(0, Score);
	}

	[Fact]
	public void FastDragLeavesMomentumThatSnapsToAPieceWhenTouchedAgain() {
		StartRound();
		// The menu's swiped view and its buttons are put away for the round: the drag is the platform's alone.
		Assert.Null(GameObject.Find("CamSpin"));
		CHPlatform platform = CHGameManager.Platform;
		Engine.Touch(100f, 200f);
		Engine.Frame();
		Engine.Drag(250f, 200f);
		Engine.Frame();
		Engine.Drag(400f, 200f);
		Engine.Frame();
		Engine.Release();
		Engine.RunFrames(2);
		Assert.True(platform.SpinSpeed > 1000f);
		float angle = platform.Angle;
		Engine.RunFrames(10);
		Assert.NotEqual(angle, platform.Angle);

		Engine.Touch(300f, 200f);
		Engine.RunFrames(20);
		Assert.Equal(0f, platform.SpinSpeed);
		Assert.Equal(platform.CurrentPlatformPiece.pieceIndex * 90f, platform.Angle, 2);
		Engine.Release();
	}

	[Fact]
	public void LongDragEndingSlowlySpinsWithTheWholeDragsSpeed() {
		StartRound();
		CHPlatform platform = CHGameManager.Platform;
		// More points than the controller keeps: 20 quick steps right, then two slow ones.
		Engine.Touch(20f, 400f);
		Engine.Frame();
		for (int step = 1; step <= 20; step++) {
			Engine.Drag(20f + 28f * step, 400f);
			Engine.Frame();
		}
		Engine.Drag(581f, 400f);
		Engine.Frame();
		Engine.Drag(582f, 400f);
		Engine.Frame();
		Engine.Release();
		Engine.RunFrames(2);
		Assert.True(platform.SpinSpeed > 100f);
	}

	[Fact]
	public void FlickBackAfterASpinCountsNoSpinAsItsSpinStarts() {
		StartRound();
		CHPlatform platform = CHGameManager.Platform;
		// A flick left spins the platform a little past a full turn; a short one back right starts its own spin.
		foreach (float step in new[] { 58f, -40f }) {
			Engine.Touch(400f, 400f);
			Engine.Frame();
			Engine.Drag(400f - step, 400f);
			Engine.Frame();
			Engine.Drag(400f - 2f * step, 400f);
			Engine.Frame();
			Engine.Release();
			Engine.RunFrames(2);
			Assert.True(Mathf.Abs(platform.SpinSpeed) > 100f);
			Assert.Equal(0, platform.SpinCount);
			RunUntil(() => Mathf.Abs(platform.SpinSpeed) <= 1f, 400);
		}
	}

	[Fact]
	public void MomentumControllerLeavesTheAngleAsItWasForATapOfOneFrame() {
		StartRound();
		CHPlatform platform = CHGameManager.Platform;
		platform.GetComponent<PlatformWheelMomentum>().enabled = false;
		platform.gameObject.AddComponent<KAPlatformMomentumController>();
		float angle = platform.Angle;
		// The finger lands and lifts within one frame: the controller has one point.
		Engine.Touch(300f, 400f);
		Engine.Release();
		Engine.RunFrames(2);
		Assert.Equal(angle, platform.Angle);
	}

	// Points steer the difficulty to where coin formations come (the game adds them for spins).
	[Fact]
	public void FireballBurnsACoinInsteadOfCollectingIt() {
		StartRound();
		LoseAPiece();
		CHGameManager.AddPoints(40);
		ForceFireballs(true);
		PlayUntil(() => CHGameManager.Ball.CurrentShape.IsFireball && Coins().Length > 0, 600);
		KACoin coin = Coins()[0];
		coin.transform.position = CHGameManager.Ball.transform.position;
		Engine.RunFrames(2);
		Assert.False(coin.gameObject.activeSelf);
		CHGameManager.OnGameQuit();
		Countly.Event session = Emitted("GameSession");
		Assert.Equal("1", session.Segmentation["coins_burnt"]);
		Assert.Equal("0", session.Segmentation["coins_collected"]);
	}

	// The mask is summoned as its countdown does when it runs out.
	[Fact]
	public void MaskCollectedByTheBallIsWornAndRevivesTheLostPiece() {
		StartRound();
		LoseAPiece();
		CHGameManager.SummonMask();
		Engine.Frame();
		Assert.True(KAMovingCollectable.MaskExists);

		PlayUntil(() => KAMaskManager.IsEquipped, 1200);
		Assert.True(KAMask.IsEquipped);
		// Time stops in half a second while the mask revives the piece, then comes back.
		RunUntil(() => Time.timeScale == 0f, 40);
		RunUntil(() => CHGameManager.Ball.AliveShapeCount == 4, 600);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(CHGameManager.Platform.platformPieces.All(p => p.IsRaised));
		RunUntil(() => Time.timeScale == 1f, 120);

		// A mask collected with no piece lost is worn all the same and gives the round its time back.
		CHGameManager.SummonMask();
		PlayUntil(() => KAMaskManager.IsEquipped, 1200);
		RunUntil(() => Time.timeScale == 0f, 40);
		RunUntil(() => Time.timeScale == 1f && !KAMask.IsEquipped, 600);
	}

	[Fact]
	public void PauseStopsThePlayAndResumeRunsTheThreeCountFirst() {
		StartRound();
		Transform ball = CHGameManager.Ball.transform;
		RunUntil(() => !GLTUI.IsScreenVisible<KATutorialScreen>(), 60); // its slide out holds off the pause
		Engine.PressKey(KeyCode.Escape);
		Engine.RunFrames(2);
		KAPauseScreen pause = GLTUI.GetScreen<KAPauseScreen>();
		Assert.True(pause.IsVisible && CHGameManager.IsPaused());
		Assert.Equal(0f, Time.timeScale);
		Vector3 held = ball.position;
		Engine.RunFrames(30);
		Assert.Equal(held, ball.position);

		Engine.PressKey(KeyCode.Escape);
		Engine.Frame();
		Assert.False(pause.IsVisible);
		Assert.True(GLTUI.GetScreen<KACountdownScreen>().IsVisible);
		Engine.RunFrames(170);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(held, ball.position);
		RunUntil(() => Time.timeScale == 1f, 20);
		Assert.False(CHGameManager.IsPaused());
		// The countdown's clip counted down to the end: its screen is gone and the game's UI is back.
		Assert.False(GLTUI.GetScreen<KACountdownScreen>().IsVisible);
		Assert.True(GLTUI.GetScreen<KAGameUIScreen>().IsVisible);
		Engine.RunFrames(5);
		Assert.NotEqual(held, ball.position);
	}

	// The pause screen's restart button raises UIController's event through its UIControllerEventHelper.
	[Fact]
	public void RestartFromPauseSpendsALifeAndEndsTheSessionAsARestart() {
		StartRound();
		int lives = KALifeManager.Count;
		Engine.PressKey(KeyCode.Escape);
		Engine.Frame();
		UIController.Trigger(UIControllerEventKey.OnRestartButtonPressed);
		Engine.RunFrames(5);
		Assert.True(GLTUI.GetScreen<KARestartLivesModal>().IsVisible);

		Program.Click("RestartButton");
		Engine.RunFrames(5);
		Assert.Equal(lives - 1, KALifeManager.Count);
		Assert.Equal(DORVEZA.Analytics.GameSession.SessionEndRestart, Emitted("GameSession").Segmentation["end_action"]);
		Assert.False(GLTUI.GetScreen<KAPauseScreen>().IsVisible || CHGameManager.IsPaused());
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(KAGameState.Game, KAGameStateManager.GameState);
	}

	// Pause stops time; quitting hands the pooled mask back once and gives the menu its time again.
	[Fact]
	public void QuitFromPauseWithAMaskOutReachesTheMenuWithTimeRunning() {
		StartRound();
		LoseAPiece();
		CHGameManager.SummonMask();
		Engine.Frame();
		List<string> exceptions = new List<string>();
		Action<LogType, string> listen = (type, text) => {
			if (type == LogType.Exception) {
				exceptions.Add(text);
			}
		};
		Engine.LogReceived += listen;
		try {
			Engine.PressKey(KeyCode.Escape);
			Engine.RunFrames(5);
			Program.Click("PauseQuitButton");
			Engine.RunFrames(10);
			Program.Click("QuitButton");
			RunUntil(() => KAGameStateManager.GameState == KAGameState.Menu, 300);
		} finally {
			Engine.LogReceived -= listen;
		}
		Assert.Empty(exceptions);
		Assert.Equal(1f, Time.timeScale);
	}

	// Each round's session: the high score beaten by this round, a fireball's last hit counted, and play again
	// opening a new session whose coins start from none.
	[Fact]
	public void EachRoundSendsASessionWithItsOwnFigures() {
		KAStats.HighScore = 1;
		StartRound();
		CHGameManager.AddPoints(40);
		PlayUntil(() => Coins().Length == 3, 300);
		PlayUntil(() => Coins().Length == 2, 60);
		LoseAPiece();
		LoseAPiece();
		FieldInfo sessionField = typeof(CHGameManager).GetField("gameSession", BindingFlags.NonPublic | BindingFlags.Instance);
		object firstSession = sessionField.GetValue(CHGameManager.Instance);
		// Every next shape is a fireball; each lands on a standing piece, the second ending the round.
		ForceFireballs(true);
		for (int i = 0; i < 3000 && Emitted("GameSession") == null; i++) {
			CHShape shape = CHGameManager.Ball.CurrentShape;
			Turn(shape.IsFireball ? CHGameManager.Platform.platformPieces.First(p => p.IsRaised).type : shape.type);
			Engine.Frame();
		}
		Countly.Event first = Emitted("GameSession");
		Assert.Equal(KANO.Analytics.DeathByFireball, first.Segmentation["end_action"]);
		Assert.Equal("2", first.Segmentation["fireballs_hit"]);
		Assert.Equal("True", first.Segmentation["best_score"]);
		Assert.Equal("1", first.Segmentation["coins_collected"]);

		RunUntil(() => GLTUI.IsScreenVisible<KAEndScreenOverlay>(), 400);
		KAEndScreenOverlay end = GLTUI.GetScreen<KAEndScreenOverlay>();
		RunUntil(() => !end.endScreenAnimationController.IsAnimating, 300);
		Program.Click("EndScreenOverlay/contents/PlayButton");
		RunUntil(() => !end.IsVisible, 300);
		Assert.NotSame(firstSession, sessionField.GetValue(CHGameManager.Instance));
		CHGameManager.AddPoints(40);
		PlayUntil(() => Coins().Length == 3, 3000);
		PlayUntil(() => Coins().Length == 2, 60);
		CHGameManager.OnGameQuit();
		Countly.Event second = Emitted("GameSession");
		Assert.Equal("False", second.Segmentation["best_score"]);
		Assert.Equal("1", second.Segmentation["coins_collected"]);
	}
}
