/* Main menu, tutorial, hats and pools as the start's scenes hold them: menu messages and lives on the play button, the expandable menu, the platform-only switch and tooltips; the tutorial on first play, saved as done and replayed, and its saved checkpoint; the hat reveal and unlock sequence; PrefabManager's pools preloaded at boot, handing out and taking back. */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts from the state that World sets up and either boots the app's scenes or builds
/// just the components it needs inside Engine.Build. Saved data that has to outlive a restart goes
/// through copies of the prefs file.
/// </summary>
public class MenuAndTutorialTests : World {
	/// <summary>
	/// Every text that the engine logs during the test is kept here, so the pool test can find its
	/// capacity warning among them.
	/// </summary>
	readonly List<string> logs = new List<string>();
	/// <summary>
	/// Paths of the prefs copies that Restart makes. They are deleted only after base.Dispose has
	/// run.
	/// </summary>
	readonly List<string> copies = new List<string>();

	public MenuAndTutorialTests() {
		// The handler is added here and removed first thing in Dispose, so a later test's log
		// lines never reach this instance's list.
		Engine.LogReceived += Log;
	}

	public override void Dispose() {
		Engine.LogReceived -= Log;
		ScreenScene.Forget();
		base.Dispose();
		copies.ForEach(File.Delete);
	}

	void Log(LogType type, string text) {
		logs.Add(text);
	}

	/// Quits and starts the app again on what it saved (a copy of the saved data read afresh).
	void Restart() {
		// Numbering the copy by how many copies exist already gives each restart within one test
		// its own file, so File.Copy never meets an existing target.
		string copy = prefsPath + ".restart" + copies.Count;
		// The copy is taken from the file that the environment variable names now, which after an
		// earlier restart is the previous copy. A second restart therefore carries on from what
		// the first run saved.
		File.Copy(Environment.GetEnvironmentVariable("PLAYERPREFS_PATH"), copy);
		copies.Add(copy);
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", copy);
		// Engine.Reset followed by NewRun drops the running world, so the next Boot reads its
		// settings from the copied file only. Nothing held in memory from before carries over.
		Engine.Reset();
		NewRun();
		Boot();
	}

	/// Drags a finger across most of the screen and lifts it at rest: the platform turns half round.
	static void TurnPlatformHalfRound() {
		Engine.Touch(58f, 500f);
		Engine.Frame();
		// The finger starts at x 58 and moves in steps of 131, to 189, 320, 451 and 582. That is
		// four drags, covering 524 pixels across the screen.
		for (int x = 58 + 131; x <= 582; x += 131) {
			Engine.Drag(x, 500f);
			Engine.Frame();
		}
		// The finger is held still for 25 frames before it lifts, so the release comes at rest
		// rather than mid-swipe.
		Engine.RunFrames(25);
		Engine.Release();
		Engine.Frame();
	}

	[Fact]
	public void MenuShowsAMessageFromAnIslanderAndTheLivesLeftOnThePlayButton() {
		Boot();
		KAMenuMessageManager messages = UnityEngine.Object.FindObjectOfType<KAMenuMessageManager>();
		KAMenuMessage message = UnityEngine.Object.FindObjectOfType<KAMenuMessage>();
		Assert.True(message.gameObject.activeInHierarchy);
		Assert.Contains(message.speechLabel.text, new[] { "HELP!", "HELP US!", "SAVE US!" });
		Assert.Same(messages.messengers[0], message.messenger);
		Assert.Same(messages.messageParent, message.transform.parent);

		KAPlayButton play = GLTUI.GetScreen<KAMainMenuScreen>().playButton;
		List<GameObject> hearts = play.heartContainers;
		// Each heart gets its own x position here, because the heart restore effect is later
		// compared with the third heart's position. If two hearts shared a place, that check could
		// not tell them apart.
		for (int i = 0; i < hearts.Count; i++) {
			hearts[i].transform.localPosition = new Vector3(i, 0f, 0f);
		}
		play.UpdateHeartContainers();
		Assert.True(hearts.TrueForAll(heart => heart.activeSelf));

		// Using one of the three lives turns the third heart off, and the restore effect is not
		// yet on that heart.
		Assert.True(KALifeManager.UseLife());
		Assert.Equal(new[] { true, true, false }, hearts.ConvertAll(heart => heart.activeSelf));
		Transform effect = GameObject.Find("HeartRestoreEffect").transform;
		Assert.NotEqual(hearts[2].transform.position, effect.position);

		// Once the lives are restored, all three hearts show again and the effect stands on the
		// third heart, the one that came back.
		KALifeManager.RestoreLives();
		Assert.True(hearts.TrueForAll(heart => heart.activeSelf));
		Assert.Equal(hearts[2].transform.position, effect.position);
	}

	[Fact]
	public void MenuMessageGoesBackToItsPoolAfterItsTimeComesBackAsTheSameBubbleAndNoneComesOutsideTheMenu() {
		KAGameStateManager.SetGameState(KAGameState.Menu);
		KAMenuMessageManager messages = null;
		Engine.Build(() => {
			KAMenuMessage bubble = new GameObject("Bubble").AddComponent<KAMenuMessage>();
			bubble.speechLabel = bubble.gameObject.AddComponent<Text>();
			messages = new GameObject("Messages").AddComponent<KAMenuMessageManager>();
			// The bubble made just above is turned into a prefab, so the manager creates its
			// bubbles from that prefab rather than from the scene object.
			messages.messagePrefab = Engine.Prefab(bubble);
			messages.messageParent = messages.transform;
			messages.messageDuration = 1f;
			messages.messageInterval = 0.5f;
			KAMenuMessenger islander = new GameObject("Islander").AddComponent<KAMenuMessenger>();
			islander.transform.position = new Vector3(2f, 1f, 0f);
			islander.messageSpawn = new Vector3(0f, 1f, 0f);
			messages.messengers.Add(islander);
		});
		// The bubble appears at the islander's position (2, 1, 0) plus its messageSpawn offset (0,
		// 1, 0), which gives (2, 2, 0).
		Engine.RunFrames(62);
		KAMenuMessage first = UnityEngine.Object.FindObjectOfType<KAMenuMessage>();
		Assert.Equal(new Vector3(2f, 2f, 0f), first.transform.position);
		// When the 1 s messageDuration has passed, the same bubble is turned off rather than
		// destroyed, ready to be reused.
		Engine.RunFrames(65);
		Assert.False(first.gameObject.activeSelf);
		Engine.RunFrames(30);
		// After the 0.5 s messageInterval the very same object comes back, which shows that the
		// manager reuses its pooled bubble.
		Assert.True(first.gameObject.activeSelf);

		// While the game state is anything other than Menu, the bubble goes away. After switching
		// back to Menu it is still off 90 frames later.
		KAGameStateManager.SetGameState(KAGameState.Game);
		Engine.RunFrames(90);
		Assert.False(first.gameObject.activeSelf);
		KAGameStateManager.SetGameState(KAGameState.Menu);
		Engine.RunFrames(90);
		Assert.False(first.gameObject.activeSelf);
	}

	[Fact]
	public void ExpandableMenuOpensOnAPressClosesOnTheNextAndTurnsBackMidwayInTheTimeItTook() {
		KAExpandableMenu menu = null;
		GameObject item = null;
		// With this linear curve, an item's progress equals the timer's fraction. At half of the
		// 0.5 s timer, the item sits at y 1, which is why the checks use the range 0.5 to 1.5.
		AnimationCurve straight = new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f));
		Engine.Build(() => {
			menu = new GameObject("GPGMenu").AddComponent<KAExpandableMenu>();
			item = new GameObject("Achievements");
			item.transform.SetParent(menu.transform, false);
			menu.m_Items = new[] { item };
			menu.m_OpenLocalPositions = new[] { new Vector3(0f, 2f, 0f) };
			menu.m_ClosedLocalPositions = new[] { Vector3.zero };
			menu.m_OpenCurves = new[] { straight };
			menu.m_CloseCurves = new[] { straight };
			menu.m_Timer = new DORVEZAProgressTimer(0.5f);
		});
		Engine.Frame();
		Assert.False(item.activeSelf);

		// The first press makes the item active and moves it from its closed position toward its
		// open one.
		menu.OnPress();
		Engine.RunFrames(15);
		Assert.True(item.activeSelf);
		Assert.InRange(item.transform.localPosition.y, 0.5f, 1.5f);
		Engine.RunFrames(20);
		Assert.Equal(new Vector3(0f, 2f, 0f), item.transform.localPosition);

		menu.OnPress();
		Engine.RunFrames(35);
		Assert.Equal(Vector3.zero, item.transform.localPosition);
		Assert.False(item.activeSelf);

		// This press opens the menu again, and the next press reverses it partway. The closing
		// then takes only as long as the opening had run.
		menu.OnPress();
		Engine.RunFrames(15);
		float midway = item.transform.localPosition.y;
		menu.OnPress();
		// The 18 frames here are a little more than the 15 frames the menu spent opening, so a
		// close that mirrors that time has finished and left the item hidden at zero.
		Engine.RunFrames(18);
		Assert.Equal(Vector3.zero, item.transform.localPosition);
		Assert.False(item.activeSelf);
		Assert.InRange(midway, 0.5f, 1.5f);
	}

	[Fact]
	public void PlatformActiveKeepsOnTheIosPlayerOnlyWhatItsIosFlagAllows() {
		PlatformActive both = null, androidOnly = null;
		Engine.Build(() => {
			both = new GameObject("Both").AddComponent<PlatformActive>();
			androidOnly = new GameObject("AndroidOnly").AddComponent<PlatformActive>();
			// Only the ios flag matters on this player. With ios false the object is deactivated
			// even though android is true, while the object left with default flags stays active.
			androidOnly.android = true;
			androidOnly.ios = false;
		});
		Assert.True(both.gameObject.activeSelf);
		Assert.False(androidOnly.gameObject.activeSelf);
	}

	[Fact]
	public void TooltipShowsWhileItsButtonIsActiveAndHidesFadedOutWhenInactive() {
		KATooltipButton button = null;
		Engine.Build(() => {
			button = new GameObject("Tooltip").AddComponent<KATooltipButton>();
			button.tooltipLabel = new GameObject("Label").AddComponent<Text>();
			button.tooltip = new GameObject("Bubble").AddComponent<Image>();
			button.tooltipAnimation = button.tooltip.gameObject.AddComponent<DORVEZA.UI.GLTUIAnimation>();
			button.tooltipColorAnimation = button.tooltipLabel.gameObject.AddComponent<UIColorAnimation>();
		});
		Engine.Frame();
		Assert.False(button.tooltipLabel.enabled || button.tooltip.enabled);

		// OnActive turns on both the tooltip's label and its bubble, and the colour animation
		// fades the alpha in to between 0.5 and 1.
		button.OnActive();
		Engine.RunFrames(30);
		Assert.True(button.tooltipLabel.enabled && button.tooltip.enabled);
		Assert.InRange(button.tooltipColorAnimation.Alpha, 0.5f, 1f);

		// OnInactive first fades the alpha all the way to 0 and only then turns the label and the
		// bubble off.
		button.OnInactive();
		Engine.RunFrames(30);
		Assert.False(button.tooltipLabel.enabled || button.tooltip.enabled);
		Assert.Equal(0f, button.tooltipColorAnimation.Alpha);
	}

	[Fact]
	public void AnimationStateAppliedRightAfterAnimateMovesTheWidgetPartWay() {
		GameObject widget = new GameObject("Bubble", typeof(RectTransform));
		DORVEZA.UI.GLTUIAnimation animation = DORVEZA.UI.GLTUIAnimation.Animate(widget);
		DORVEZA.UI.AnimationState target = new DORVEZA.UI.AnimationState { position = new Vector3(10f, 20f, 0f) };
		// A default AnimationState has position zero, so applying it at 0.5 toward (10, 20) puts
		// the anchored position halfway, at (5, 10).
		animation.ApplyAnimationState(new DORVEZA.UI.AnimationState(), target, 0.5f);
		Assert.Equal(new Vector2(5f, 10f), animation.rectTransform.anchoredPosition);
	}

	[Fact]
	public void TutorialRunsOnFirstPlayIsSavedAsDoneOnceTheShapesMatchAndReplaysFromItsButton() {
		Boot();
		Assert.True(KASettings.FirstPlay && KATutorial.Enabled);
		Program.Click("playButton");
		// On a first play the full tutorial begins at PlatformControl and shows the tutorial
		// screen.
		Engine.RunFrames(250);
		Assert.Equal(KATutorialStage.PlatformControl, KATutorialManager.TutorialStage);
		Assert.True(KATutorialManager.IsFullTutorial);
		Assert.True(GLTUI.GetScreen<KATutorialScreen>().IsVisible);

		// The skip button moves the tutorial straight to the ShapeMatch stage within a single
		// frame.
		Program.Click("SkipButton");
		Engine.Frame();
		Assert.Equal(KATutorialStage.ShapeMatch, KATutorialManager.TutorialStage);
		// Turning the platform half round puts a piece of the ball's shape under it. After the
		// match, the stage becomes Invalid and the tutorial counts as complete.
		TurnPlatformHalfRound();
		Engine.RunFrames(60);
		Assert.Equal(KATutorialStage.Invalid, KATutorialManager.TutorialStage);
		Assert.True(KATutorialManager.IsTutorialComplete);

		// After a restart from the saved data the tutorial is off, so the next play runs only the
		// short ShapeMatch part.
		Restart();
		Assert.False(KATutorial.Enabled);
		Program.Click("playButton");
		Engine.RunFrames(250);
		Assert.Equal(KATutorialStage.ShapeMatch, KATutorialManager.TutorialStage);
		Assert.False(KATutorialManager.IsFullTutorial);

		// Pressing the replay button in the middle of that short part switches to the full
		// tutorial from its first stage.
		Program.Click("PlayTutorialButton");
		Engine.Frame();
		Assert.Equal(KATutorialStage.PlatformControl, KATutorialManager.TutorialStage);
		Assert.True(KATutorialManager.IsFullTutorial);
	}

	[Fact]
	public void SavedFireballCheckpointTakesTheNextRoundFromOneMatchOnToTheFireballStage() {
		// The tutorial is marked as done, but a fireball checkpoint is saved. The round therefore
		// starts with the short ShapeMatch part and then becomes the full tutorial.
		KATutorial.Enabled = false;
		KATutorial.Checkpoint_FireAvoid = true;
		Boot();
		Program.Click("playButton");
		Engine.RunFrames(250);
		Assert.Equal(KATutorialStage.ShapeMatch, KATutorialManager.TutorialStage);
		Assert.False(KATutorialManager.IsFullTutorial);

		TurnPlatformHalfRound();
		Engine.RunFrames(60);
		// A single match is enough to switch to the full tutorial, and about 90 frames later the
		// stage is FireAvoid. The checkpoint stays saved because that stage has not been finished
		// yet.
		Assert.True(KATutorialManager.IsFullTutorial);
		Engine.RunFrames(90);
		Assert.Equal(KATutorialStage.FireAvoid, KATutorialManager.TutorialStage);
		Assert.False(KATutorialManager.IsTutorialComplete);
		Assert.True(KATutorial.Checkpoint_FireAvoid);
	}

	// The hat clips call the controller back at their moments: the reveal unlocks the hat
	// the score reaches, the unlock and its hide reveal the next hat, the hide turns the animator off.
	[Fact]
	public void HatRevealUnlocksTheNextHatWhenTheScoreReachesItThenRevealsTheOneAfter() {
		Boot();
		KAHatUnlockAnimationController hats = GLTUI.GetScreen<KAEndScreenOverlay>().endScreenAnimationController.hatUnlockAnimationController;
		Animator animator = hats.m_animator;
		Assert.False(animator.enabled);
		int unlocked = 0;
		Callback heard = () => unlocked++;
		KAEventManager.OnHatUnlocked += heard;
		try {
			// A score of 42 passes the first hat, whose label reads "30", but not the next one at
			// "100". So exactly one hat gets unlocked in this test.
			KAStats.CurrentScore = 42;
			hats.TriggerReveal();
			Assert.True(animator.enabled && animator.GetCurrentAnimatorStateInfo(0).IsName("HatReveal"));
			// The reveal shows the score of the first locked hat and puts that hat's model under
			// hatParent.
			Assert.Equal("30", hats.unlockNumberLabel.text);
			Assert.False(hats.noNextHatLabel.enabled);
			Assert.Equal(1, hats.hatParent.childCount);
			Assert.True(hats.IsRaycastLocationValid(Vector2.zero, null));

			// During the reveal clip, the first hat is unlocked and the unlock event is heard
			// once, after which the animator goes on to HatUnlock and then to HatUnlockHide.
			Engine.RunFrames(31);
			Assert.True(KAHatUnlockManager.hatUnlockData[0].IsUnlocked);
			Assert.Equal(1, unlocked);
			Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("HatUnlock"));
			Engine.RunFrames(90);
			Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("HatUnlockHide"));

			Engine.RunFrames(31);
			// The following reveal shows the next hat at "100". This time IsRaycastLocationValid
			// returns false, and since 42 is below 100 that hat stays locked and no second unlock
			// event comes.
			Assert.Equal("100", hats.unlockNumberLabel.text);
			Assert.Equal(1, hats.hatParent.childCount);
			Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("HatReveal"));
			Assert.False(hats.IsRaycastLocationValid(Vector2.zero, null));
			Engine.RunFrames(60);
			Assert.False(KAHatUnlockManager.hatUnlockData[1].IsUnlocked);
			Assert.Equal(1, unlocked);

			// The hide clip ends by turning the animator off.
			hats.TriggerHide();
			Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("HatHide"));
			Engine.RunFrames(31);
			Assert.False(animator.enabled);
		} finally {
			KAEventManager.OnHatUnlocked -= heard;
		}
	}

	[Fact]
	public void HatRevealWithEveryHatUnlockedShowsTheNoNextHatLabelAndNoHat() {
		// With every hat already unlocked, there is no next hat, so the reveal clears the number
		// label, shows the no-next-hat label, adds no hat and never starts the animator.
		foreach (KAHatUnlockData hat in KAHatUnlockManager.hatUnlockData) {
			hat.IsUnlocked = true;
		}
		KAHatUnlockAnimationController hats = null;
		Engine.Build(() => {
			hats = new GameObject("HatUnlock").AddComponent<KAHatUnlockAnimationController>();
			hats.hatParent = new GameObject("Hats").transform;
			hats.unlockNumberLabel = new GameObject("Number").AddComponent<Text>();
			hats.noNextHatLabel = new GameObject("NoNextHat").AddComponent<Text>();
		});
		// The label text and the label state are set beforehand so that the assertions below can
		// prove that TriggerReveal itself changed them.
		hats.unlockNumberLabel.text = "800";
		hats.noNextHatLabel.enabled = false;
		hats.TriggerReveal();
		Assert.Equal("", hats.unlockNumberLabel.text);
		Assert.True(hats.noNextHatLabel.enabled);
		Assert.Equal(0, hats.hatParent.childCount);
		Assert.False(hats.m_animator.enabled);
	}

	[Fact]
	public void PoolsPreloadedAtBootHandOutUpToTheirCapacityAndHandOutARecycledInstanceAgain() {
		Boot();
		// After boot the mask pool holds one instance and the effect pool holds two.
		Assert.Equal(1, PrefabManager.Mask1Pool.Count);
		Assert.Equal(2, PrefabManager.perfectJumpEffectPool.Count);

		KAMask mask = PrefabManager.Mask1Pool.GetInstance(new Vector3(1f, 2f, 3f));
		Assert.True(mask.gameObject.activeSelf);
		Assert.Equal(new Vector3(1f, 2f, 3f), mask.transform.position);
		// A second request to the one-instance mask pool returns null and logs a warning that
		// starts with "Pool capacity exceeded".
		Assert.Null(PrefabManager.Mask1Pool.GetInstance());
		Assert.Contains(logs, line => line.StartsWith("Pool capacity exceeded"));

		// PrefabPool.Destroy hands a pooled object back to its pool deactivated, and the next
		// GetInstance returns that same object.
		PrefabPool.Destroy(mask);
		Assert.False(mask.gameObject.activeSelf);
		Assert.Same(mask, PrefabManager.Mask1Pool.GetInstance());

		HashSet<ParticleSystem> effects = new HashSet<ParticleSystem>();
		// Even though its Count is 2 at boot, the effect pool hands out eight different instances
		// that are not null, and a ninth request returns null.
		for (int i = 0; i < 8; i++) {
			effects.Add(PrefabManager.perfectJumpEffectPool.GetInstance());
		}
		Assert.Equal(8, effects.Count);
		Assert.DoesNotContain(null, effects);
		Assert.Null(PrefabManager.perfectJumpEffectPool.GetInstance());
	}

	[Fact]
	public void PrefabPoolDestroyTakesAPooledObjectBackAfterItsDelayAndDestroysAnObjectFromNoPool() {
		GameObject loose = null;
		PrefabPool<Transform> pool = null;
		Engine.Build(() => {
			loose = new GameObject("Loose");
			Transform prefab = Engine.Prefab(new GameObject("Bubble").transform);
			pool = new PrefabPool<Transform>(prefab, 1);
		});
		Transform bubble = pool.GetInstance();
		// A pooled instance given a delay stays active until the delay has passed, while an object
		// that belongs to no pool is really destroyed.
		PrefabPool.Destroy(bubble, 0.5f);
		PrefabPool.Destroy(loose);
		Engine.Frame();
		// The comparison uses Unity's overloaded equality, under which a destroyed object compares
		// equal to null.
		Assert.True(loose == null);
		Assert.True(bubble.gameObject.activeSelf);
		// After 31 more frames the 0.5 s delay is over. The bubble is deactivated but not
		// destroyed, and the pool gives it out again.
		Engine.RunFrames(31);
		Assert.False(bubble == null || bubble.gameObject.activeSelf);
		Assert.Same(bubble, pool.GetInstance());
	}

	[Fact]
	public void LazyPoolTakesBackWhatItMadeOnRepoolAndClearedPoolHoldsNoDestroyedInstance() {
		PrefabPool<Transform> lazy = null, full = null;
		Engine.Build(() => {
			Transform prefab = Engine.Prefab(new GameObject("Bubble").transform);
			// The third argument makes this pool lazy: it creates an instance only when asked,
			// which is why Count is 1 after a single GetInstance.
			lazy = new PrefabPool<Transform>(prefab, 2, true);
			full = new PrefabPool<Transform>(prefab, 1);
		});
		Transform bubble = lazy.GetInstance();
		// Repool takes back the instance that the lazy pool handed out and deactivates it.
		lazy.Repool();
		Assert.False(bubble.gameObject.activeSelf);
		Assert.Equal(1, lazy.Count);

		// Clear empties the full pool, so Count drops from 1 to 0.
		full.Clear();
		Assert.Equal(0, full.Count);
	}
}
