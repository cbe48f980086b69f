using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using DORVEZA;

/// <summary>
/// Manages both the setup of the initial gameplay tutorial, along with the pre-level 'AvoidFireball' state.
/// </summary>
public class KATutorialManager : Singleton<KATutorialManager>
{
	// single tutorial bounce shape
	public CHBounceShape ball;
	private KATutorialBounceController tutorialBounceController;
	private DORVEZATimer deadShapeAnimatorTimer;

	private int correctMatchCount;
	private int correctMatchRequiredCount = 3;
	private int correctMatchNonTutorialRequiredCount = 1;

	private int CorrectMatchRequiredCount { get { return fullTutorial ? correctMatchRequiredCount : correctMatchNonTutorialRequiredCount; } }

	// tutorial platform states
	enum KAPlatformStage
	{
		Idle,
		TapInstruction,
		TapInstructionComplete,
		SwipeInstruction,
		SwipedFastEnough,
		SwipedFastEnoughComplete
	}

	public CHPlatform platform;
	private static DORVEZATimer platformControlTimer;
	private static int platformControlActionCounter;
	private static int platformControlActionCountNeeded = 3;
	private static bool platformControlAlternator = true;

	private static float platformMinimumSpinSpeed = 2000f; // test fast spin velocity that will not degrade, must be >= 1610.5, as the wheel momentum degrade velocity threshold is 1610
	private static float platformSpinUpSpeed = 350f;
	private DORVEZATimer platformFauxDegradeTimer = null;

	private KAPlatformStage platformStage = KAPlatformStage.Idle;
	private Callback onPlatformInputUpCallback;

	private Dictionary<CHMatchType, KABounceMissedShapeAnimator> _deadShapes;
	public Dictionary<CHMatchType, KABounceMissedShapeAnimator> deadShapeAnimators
	{
		get
		{
			if (_deadShapes == null) {
				_deadShapes = new Dictionary<CHMatchType, KABounceMissedShapeAnimator>();
			}
			return _deadShapes;
		}
	}


	/// Tutorial Stages.
	private bool fullTutorial;
	private bool tutorialRunning;
	private bool triggerMatchComplete;
	private bool matchBounceCompleteHasFired;
	private KATutorialStage tutorialStage = KATutorialStage.Invalid;
	public static KATutorialStage TutorialStage
	{
		get
		{
			if(Singleton<KATutorialManager>.Instance != null)
			{
				return Singleton<KATutorialManager>.Instance.tutorialStage;
			}
			return KATutorialStage.Invalid;
		}
	}
	public static bool IsFullTutorial { get { if(Singleton<KATutorialManager>.Instance != null){ return Singleton<KATutorialManager>.Instance.fullTutorial; } return false; } }

	/// Checks if the entire tutorial is complete, including bonus lessons like Fireball Avoid and Coin Collecting.
	public static bool IsTutorialComplete { get; private set; }

	/// Checks if the tutorial is currently running.
	public static bool IsTutorialRunning { get { if (Singleton<KATutorialManager>.Instance != null) { return Singleton<KATutorialManager>.Instance.tutorialRunning; } return false; } }

	/// Checks if the game will attempt to spawn coins during the tutorial.
	public static bool SuppressCoinSpawning { get { return !fireballTutorialComplete; } }

	/// FireAvoid specific properties.
	private static KALavaHoleHighlightEffect highlightEffect;
	private static bool fireballSpawned;
	private static bool fireballTutorialComplete;
	private static int bouncesUntilFireball = 3;
	private static int bouncesUntilFireballMax;
	private int fireballMessageCountRemaining = 0;
	private int fireballMessageCountMax = 2;
	private bool fireballMessageDisplayed;

	private static bool _disableFireballSpawning;
	private static bool _ForceFireballSpawn;

	/// Checks if fireballs will be allowed to spawned or not.
	public static bool DisableFireballSpawning { get { return _disableFireballSpawning; } private set { _disableFireballSpawning = value; } }
	public static bool ForceFireballSpawn { get { return _ForceFireballSpawn; } private set { _ForceFireballSpawn = value; } }
	private static KATutorialScreen _tutorialScreen;
	public static KATutorialScreen tutorialScreen
	{
		get
		{
			if (_tutorialScreen == null) {
				_tutorialScreen = GLTUI.GetScreen<KATutorialScreen>();
			}
			return _tutorialScreen;
		}
	}

	private static KATutorialUI tutorialUI { get { return tutorialScreen.tutorialUI; } }

	/// Resets all bits of the tutorial (e.g. after a game over)
	public static void Reset()
	{
		if(Singleton<KATutorialManager>.Instance != null) {
			Singleton<KATutorialManager>.Instance._Reset();
		}
	}

	private void _Reset()
	{
		// reset tutorial start
		IsTutorialComplete = false;
		// reset fireball tutorial
		fireballTutorialComplete = false;
		DisableFireballSpawning = false;
		ForceFireballSpawn = false;
		fireballSpawned = false;
		highlightEffect = null;
		// reset tutorial ui
		correctMatchCount = 0;
		platformControlActionCounter = 0;
		platform.platformWheelMomentum.DegradeSpinPowerOverTime = true;
		platform.platformWheelMomentum.ResetMomentum();
		tutorialUI.HideAllLabels(false);
	}

	void Awake()
	{
		CHGameManager.OnShapeBounced += HandleOnShapeBounced;
		CHGameManager.OnShapeBounceMissed += HandleOnShapeBounceMissed;
		CHGameManager.OnShapeChanged += HandleOnShapeChanged;
		CHGameManager.OnPlatformPieceChanged += HandleOnPlatformActivePieceChanged;
		CHGameManager.OnPlatformSpinStop += HandleOnPlatformSpinStop; // for when the 'not fast enough' message needs to be triggered
	}

	void OnDestroy()
	{
		CHGameManager.OnShapeBounced -= HandleOnShapeBounced;
		CHGameManager.OnShapeBounceMissed -= HandleOnShapeBounceMissed;
		CHGameManager.OnShapeChanged -= HandleOnShapeChanged;
		CHGameManager.OnPlatformPieceChanged -= HandleOnPlatformActivePieceChanged;
		CHGameManager.OnPlatformSpinStop -= HandleOnPlatformSpinStop;
		CHGameManager.OnPlatformPieceLost -= HandleOnPlatformPieceLost;
	}

	public static event DORVEZAScreen.ScreenVisibilityChangedCallback OnTutorialScreenVisiblityChanged;

	public static void Setup(bool skipToShapeMatch = false)
	{
		if(Singleton<KATutorialManager>.Instance != null) {
			Singleton<KATutorialManager>.Instance._Setup(skipToShapeMatch);
		}
	}

	/// Setups the tutorial.
	private void _Setup(bool skipToShapeMatch = false)
	{
		if(skipToShapeMatch)
		{
			fullTutorial = false;
		}

		triggerMatchComplete = skipToShapeMatch;

		// when starting the full tutorial, reset any checkpoint stuff
		if(fullTutorial)
		{
			KATutorial.Checkpoint_FireAvoid = false;
			KATutorial.Checkpoint_CoinCollect = false;
		}

		// begin on the relevant tut stage
		if(fullTutorial && !skipToShapeMatch)
		{
			// setup for full tutorial
			SetTutorialStage(KATutorialStage.PlatformControl);
		}
		else
		{
			// skip to shape match start
			platform.SetInputDisabled(false);
			platform.AlwaysUpdate = false;
			platform.platformWheelMomentum.enabled = true;
			SetTutorialStage(KATutorialStage.ShapeMatch);
			tutorialUI.UpdateMatchText(ball.CurrentShape.type, true);
			tutorialUI.HideRewardEffect();
			tutorialScreen.Fade(1f, 0f, 2f);

		}
		tutorialRunning = true;
	}

	// sets the tutorial stage, with a delay
	private void SetTutorialStage(KATutorialStage newTutorialStage, float delay)
	{
		StartCoroutine(SetTutorialStageWithDelay(newTutorialStage, delay));
	}

	private IEnumerator SetTutorialStageWithDelay(KATutorialStage newTutorialStage, float delay)
	{
		yield return new WaitForSeconds(delay);
		SetTutorialStage(newTutorialStage);
	}

	// sets the tutorial stage and shows the stage ui
	private void SetTutorialStage(KATutorialStage newTutorialStage)
	{
		if(tutorialStage != newTutorialStage)
		{
			tutorialStage = newTutorialStage;
			// set the current label and show the tutorial screen
			if(tutorialScreen != null)
			{
				tutorialScreen.tutorialUI.SetTutorialStage(newTutorialStage);
				tutorialScreen.Show();
			}
			// handle the stage setup
			switch(tutorialStage)
			{
				case KATutorialStage.PlatformControl:
					OnPlatformControl();
					break;

				case KATutorialStage.ShapeMatch:
					OnShapeMatch();
					break;

				case KATutorialStage.FireAvoid:
					OnFireAvoid();
					break;

				case KATutorialStage.CoinCollect:
					OnCoinCollect();
					break;
			}
		}
	}


	/// Platform Control stage
	private void OnPlatformControl()
	{
		Debug.Log("OnPlatformControl");
		platformStage = KAPlatformStage.Idle;

		// turn ball input off
		ball.inputController.Disable();
        ball.SetVisible(false, false);
		if (tutorialBounceController != null) {
			tutorialBounceController.Disable();
		}

		platform.platformWheelMomentum.enabled = true;

		// wait for the GLTUI to be active, then trigger the tap instruction
		GLTUI.FetchScreen<KATutorialScreen>(delegate(DORVEZAScreen screen) {
			_tutorialScreen = (KATutorialScreen)screen;
			tutorialScreen.OnTutorialStart();
			OnPlatformControlActionStart();
		});
	}

	/// This goes through two stages, TapInstruction and SwipeInstruction, whereby the player has to tap once before the next
	/// action is required, being the swipe action. This can only be complete when the new swipe threshold is met, which displays
	/// a different UI message.
	private void OnPlatformControlActionStart()
	{
		platform.platformWheelMomentum.DegradeSpinPowerOverTime = false;
		platform.SetInputDisabled(true);
		platform.AlwaysUpdate = true;
		tutorialUI.platformUIController.swipeInstructionLabel.SetVisible(false);

		// boost spin power
		float boostDuration = 1f;
		float startingSpeed = platform.platformWheelMomentum.SpinSpeed;
		new DORVEZATimer(boostDuration, delegate(DORVEZATimer t) {
			OnPlatformSpunUpToSpeed();
		}, delegate(DORVEZATimer t) {
			platform.platformWheelMomentum.SpinSpeed = Mathf.Lerp(startingSpeed, platformSpinUpSpeed, DORVEZAEase.QuadIn(t.Progress));
		});
	}

	private void OnPlatformSpunUpToSpeed()
	{
		// set a fixed speed
		platform.platformWheelMomentum.SpinSpeed = platformSpinUpSpeed;

		// enable input
		platform.SetInputDisabled(false);

		tutorialUI.platformUIController.swipeInstructionLabel.SetVisible(false);
		tutorialUI.platformUIController.tapInstructionLabel.Animate(0.4f, 1f);

		// start tap again effect
		tutorialUI.platformUIController.StartTapEffectLoop();

		platformStage = KAPlatformStage.TapInstruction;
	}

	// Triggered on a critical instant of the platform spin degrade system, very useful for 'faster' prompts
	private void HandleOnPlatformSpinStop()
	{
		if(tutorialStage == KATutorialStage.PlatformControl)
		{
			// stop faux timer if one is running
			if(platformFauxDegradeTimer != null)
			{
				platformFauxDegradeTimer.Invalidate();
			}
			// toggle the instructions if necessary
			if(platformStage == KAPlatformStage.TapInstruction)
			{
				// stage requirements met, move to swipe instruction
				// 1. enable platform degrade
				platform.platformWheelMomentum.DegradeSpinPowerOverTime = true;
				// 2. hide the tap instruction stuff
				tutorialUI.platformUIController.tapInstructionLabel.SetVisible(false);
				tutorialUI.platformUIController.StopTapEffectLoop(delegate() {
					// 3. show swipe instruction
					tutorialUI.platformUIController.swipeInstructionLabel.Animate(0.4f, 1f, 0f);
					tutorialUI.platformUIController.StartSwipeEffectLoop();
				});
                platformStage = KAPlatformStage.TapInstructionComplete;
				SetOnPlatformInputUpCallback(delegate() {
					platformStage = KAPlatformStage.SwipeInstruction;
				});
			}
			// we hit the fast enough requirement but the player is holding back in the wrong direction, also allow this one to be degraded and trigger control complete
			else if(platformStage == KAPlatformStage.SwipedFastEnough || platformStage == KAPlatformStage.SwipedFastEnoughComplete)
			{
				// player has now reached the faster threshold
				OnPlatformControlsComplete();
			}
		}
	}


	/// Handles finger up semi-event
	public static void OnPlatformInputUp()
	{
		if(Singleton<KATutorialManager>.Instance.onPlatformInputUpCallback != null)
		{
			Singleton<KATutorialManager>.Instance.onPlatformInputUpCallback();
			Singleton<KATutorialManager>.Instance.onPlatformInputUpCallback = null;
		}
	}

	private void SetOnPlatformInputUpCallback(Callback onInputUp)
	{
		onPlatformInputUpCallback = onInputUp;
	}

	/// Handles the platform spin start when any semi action is made. Any initial swipe action needs to be faster than a threshold,
	/// or the SwipeFastEnough state is initiated.
	public static void OnPlatformSpinStart()
	{
		// do nothing by default
		if (Singleton<KATutorialManager>.Exists) {
			if(Singleton<KATutorialManager>.Instance.tutorialStage == KATutorialStage.PlatformControl)
			{
				Singleton<KATutorialManager>.Instance.CheckPlatformSpinPower();
			}
		}
	}

	private void CheckPlatformSpinPower()
	{
		if(platformStage == KAPlatformStage.SwipeInstruction)
		{
			float currentSpeed = Mathf.Abs(platform.SpinSpeed);

			if(currentSpeed < platformMinimumSpinSpeed)
			{
				// too slow!
				OnPlatformSpinStopTooSlow();
			}
			else
			{
				// transition out
				tutorialUI.platformUIController.swipeInstructionLabel.Animate(0.4f, 0f);

				// hide the tap instruction
				tutorialUI.platformUIController.tapInstructionLabel.SetVisible(false);

				// fade existing effects out and show the new ones
				tutorialUI.platformUIController.StopSwipeEffectLoop(delegate() {
					tutorialUI.platformUIController.StartTapEffectLoop();
					tutorialUI.platformUIController.tapInstructionLabel.Animate(0.4f, 1f, 0f, 0.1f, true);
					platformStage = KAPlatformStage.SwipedFastEnoughComplete;
				});

				// fast enough, set the final speed and degrade accordingly
				platform.platformWheelMomentum.DegradeSpinPowerOverTime = false;
				float initialSpinSpeed = platform.SpinSpeed;
				float targetSpinSpeed = platformSpinUpSpeed * Mathf.Sign(platform.SpinSpeed);

				platformStage = KAPlatformStage.SwipedFastEnough;
				platformFauxDegradeTimer = new DORVEZATimer(2.2f, delegate(DORVEZATimer t) { // yeah an approximation
					platform.platformWheelMomentum.SpinSpeed = targetSpinSpeed;
				}, delegate(DORVEZATimer t) {
					platform.platformWheelMomentum.SpinSpeed = Mathf.Lerp(initialSpinSpeed, targetSpinSpeed, DORVEZAEase.QuadOut(t.Progress));
				});
			}
		}
	}

	// too slow!
	private void OnPlatformSpinStopTooSlow()
	{
		if(tutorialStage == KATutorialStage.PlatformControl)
		{
			Debug.Log("OnPlatformSpinStopTooSlow");
			tutorialUI.platformUIController.TriggerFasterEffect();
		}
    }

	private void OnPlatformControlsComplete()
	{
		tutorialUI.platformUIController.FadeInstructions(0.5f, 0f);
		tutorialUI.platformUIController.StopSwipeEffectLoop(null);
		tutorialUI.platformUIController.StopTapEffectLoop(null);


		tutorialUI.TriggerRewardEffect(1.5f, delegate() {
			SetTutorialStage(KATutorialStage.ShapeMatch);
		}, true);

		platform.AlwaysUpdate = false;
		platform.platformWheelMomentum.DegradeSpinPowerOverTime = true;
	}

	/// Handles the platform spin start
	private void HandleOnPlatformActivePieceChanged(CHPlatformPiece piece)
	{
		if(tutorialStage == KATutorialStage.PlatformControl)
		{
			if(platformStage == KAPlatformStage.TapInstruction || platformStage == KAPlatformStage.SwipedFastEnoughComplete)
			{
				if(tutorialUI.platformUIController.tapInstructionLabel.Alpha >= 0.9f && tutorialUI.platformUIController.tapInstructionLabel.IsVisible)
				{
					tutorialUI.platformUIController.SetTapColor(CHGameManager.GetColor(piece.type));
				}
			}
		}
	}

	/// Shape Match stage ----------------------------------------------------------------------------------------------------
	private void OnShapeMatch()
	{
		Debug.Log("OnShapeMatch");
		// create our tutorial bounce controller
		if (tutorialBounceController == null) {
			tutorialBounceController = ball.gameObject.AddComponent<KATutorialBounceController>();
		}
		else {
			tutorialBounceController.Reset();
			ball.gameObject.SetActive(true);
		}
		ball.inputController.Disable();

		// the matching shape is the lower of the current platform piece's shape
		CHMatchType matchType = platform.GetPieceWithType(platform.CurrentPlatformPiece.type, 2).type;
		ball.UpdateShape(matchType);

		ball.SetController(tutorialBounceController);
		tutorialBounceController.Enable();
		tutorialBounceController.FallFromTop(true);
		ball.SetVisible(true, false);

		// 1. show the label for match the shapes
		HandleOnShapeChanged();
	}

	private void HandleOnShapeBounceMissed()
	{
		if (tutorialRunning && tutorialStage == KATutorialStage.ShapeMatch) {
			KASoundManager.Play(KASoundEvent.Monster_Jump_Near_Miss);

			// play the old tutorial fail effect
            tutorialBounceController.FallFromTop(false);

            // have a look to see if this mismatch shape animator exists
            if (!deadShapeAnimators.ContainsKey(ball.CurrentShape.type)) {

                CHShape shape;
                GameObject facadeObject = ball.CurrentShape.CreateFacade(out shape);
                shape.SetEmotion(CHMonsterEmotion.Dead, false);
                shape.shapeEyes.SetEyesVisible(true);
                shape.shapeEyes.SetEyeState(KAShapeEyeState.Dead, true);
                KABounceMissedShapeAnimator deadShapeAnimator = facadeObject.AddComponent<KABounceMissedShapeAnimator>();
                deadShapeAnimators.Add(shape.type, deadShapeAnimator);
                DynamicObjects.Add(facadeObject);
            }


			ball.SetVisible(false, false);

			tutorialBounceController.Disable();
			CHGameManager.ResetGodMode();
			ball.DisableGodMode();

			deadShapeAnimators[ball.CurrentShape.type].Run(delegate() {
				EnableFallFromTop();
			});
		}
	}

	private void HandleOnShapeBounced()
	{
		if (tutorialRunning && tutorialStage == KATutorialStage.ShapeMatch) {
			OnCorrectMatchBounce(); // match complete - now show reward effect and hold until we have 3 in a row
		}

		if (tutorialStage == KATutorialStage.FireAvoid) {
			// this is important because the bounce may actually be a fireball!
			OnFireAvoidBounce();
		}
	}

	private void HandleOnShapeChanged()
	{
		if (tutorialRunning && tutorialStage == KATutorialStage.ShapeMatch) {
			tutorialScreen.tutorialUI.SetMatchColor(CHGameManager.GetColor(ball.CurrentShape.type));
		}

		if (tutorialStage == KATutorialStage.FireAvoid) {
			// check if the new shape is a fireball that needs to be killed off
			OnFireAvoidShapeChanged();
		}

	}

	// We need to get CorrectMatchRequiredCount number of consecutive bounces before winning
	private void OnCorrectMatchBounce()
	{
		// count a proper match bounce (i.e. no fake fireball, etc.)
		correctMatchCount++;

		// bounce up and change shapes again
		tutorialBounceController.BounceNormally();

		if (correctMatchCount < CorrectMatchRequiredCount) {
			ball.UpdateShape();
		}
		else {
			// we are either done, OR continue shape swapping for the tutorial where we trigger a reward effect and hold just before
			// the next correct match occurs, but the ball 'changes shape' and the killzones must do their jobs.
			if(fullTutorial && !triggerMatchComplete)
			{
				// trigger anoter match and hold the end until we get it, to show the reward effect over and over
				CHMatchType matchType = platform.GetPieceWithType(platform.CurrentPlatformPiece.type, 2).type;
				ball.UpdateShape(matchType);
				tutorialUI.matchToGo.SetVisible(false);

                matchBounceCompleteHasFired = false;
				triggerMatchComplete = true;
                Debug.Log("OnMatchBounce - Reward Effect trigger");
				tutorialUI.TriggerRewardEffect(delegate() {
                    Debug.Log("OnMatchBounce - Reward Effect complete");
                    if (matchBounceCompleteHasFired) {
                        Debug.Log("matchBounceCompleteHasFired!");
                    }
                    else {
						tutorialUI.matchToGo.SetVisible(true);
						tutorialUI.UpdateMatchText(ball.CurrentShape.type, true);
					}
				}, false);
				Debug.Log("Tutorial bounce match complete!");
			}
			else
			{
				OnMatchBounceComplete();
			}
		}
	}

	private void OnMatchBounceComplete()
	{
        Debug.Log("OnMatchBounceComplete");
        RestoreBallInputControl();
        matchBounceCompleteHasFired = true;
        KATutorial.Enabled = false;

		if (fullTutorial || KATutorial.Checkpoint_FireAvoid) {
			// continue to fireball tutorial, as long as we are in a keeping with fireball persistence
			if(KATutorial.Checkpoint_FireAvoid)
			{
				fullTutorial = true;
				Debug.Log("SETUP WITH CHECKPOINT_FIREAVOID");
			}
			SetTutorialStage(KATutorialStage.FireAvoid, 1.5f);

			// hide match to go - it is transitioned out by the fireintro or firewarning labels
			if(tutorialUI.matchToGo.IsVisible)
			{
				Debug.Log("MatchBounce complete - tutorialUI.matchToGo.IsVisible = true, so fade out");
				tutorialUI.matchToGo.Animate(0.5f, 0f);
			}
			else
			{
				Debug.Log("MatchBounce complete - tutorialUI.matchToGo.IsVisible = false, so leave it hidden");
			}
		}
		else if (KATutorial.Checkpoint_CoinCollect) {
			fullTutorial = true;
			fireballTutorialComplete = true; // trick the game into thinking fireball has been complete
			Debug.Log("SETUP WITH CHECKPOINT_COINCOLLECT");
			SetTutorialStage(KATutorialStage.CoinCollect);
			tutorialScreen.tutorialUI.matchToGo.Animate(0.5f, 0f);
		}
		else {
			EndTutorial();
		}

		FinishMainTutorialStages();
	}

	private void RestoreBallInputControl()
	{
		if (tutorialBounceController != null) {
			tutorialBounceController.Disable();
		}
		ball.SetController(null);
		ball.inputController.Enable();
	}

	public static void SkipTutorial()
	{
		if(Singleton<KATutorialManager>.Instance != null) {
			Singleton<KATutorialManager>.Instance._SkipTutorial();
		}
	}

	private void _SkipTutorial()
	{
		bool wasShapeMatch = tutorialStage == KATutorialStage.ShapeMatch;

		// finish the platform controls
		tutorialUI.platformUIController.StopTapEffectLoop(null);
		tutorialUI.platformUIController.StopSwipeEffectLoop(null);

		// process re-setting at the begin label - which will later trigger the gameplay start afterwards
		CHGameManager.RestartedFromEndScreen = false;
		DORVEZAGameEventManager.TriggerGameRestart();

		if(wasShapeMatch)
		{
			Debug.Log("SkipTutorial - wasShapeMatch");
			if (tutorialBounceController != null) {
				tutorialBounceController.FallFromTop(false);
			}
			tutorialUI.UpdateLabels();
			tutorialUI.matchToGo.SetVisible(true);
			tutorialScreen.Show();
			tutorialScreen.Fade(1f, 0f, 0.5f);
			tutorialUI.UpdateMatchText(true);
			TidyUpDeadShapeAnimators();
		}
	}

	public static void StartTutorial(float delay = 0){
		if(Singleton<KATutorialManager>.Instance != null){
			if(delay > 0f){
				Singleton<KATutorialManager>.Instance._StartTutorial(delay);
			}else{
				Singleton<KATutorialManager>.Instance._StartTutorial();
			}
		}
	}

	private void _StartTutorial(float delay){
		StartCoroutine(_StartTutorialWithDelay(delay));
	}

	private IEnumerator _StartTutorialWithDelay(float delay){
		yield return new WaitForSeconds(delay);
		_StartTutorial();
	}

	/// <summary>
	/// Handle start tutorial after the 'Begin' label touch, reset a bunch of stuff and enforce a full tutorial run.
	/// </summary>
	private void _StartTutorial()
	{
		Singleton<KATutorialManager>.Instance.fullTutorial = true;
		Reset();
		Setup();
	}

	// Ends the main tutorial stages, which is not necessarily the end of the 'tutorial' if the secondary parts are enabled (e.g. fireballs, coins)
	private void FinishMainTutorialStages()
	{
		Debug.Log("FinishMainTutorialStages");
		platform.ResetTricks();
		CHGameManager.EndTutorial();
		TidyUpDeadShapeAnimators();
		tutorialScreen.OnTutorialComplete();
		tutorialRunning = false;
	}

	private void TidyUpDeadShapeAnimators()
	{
		if(_deadShapes != null)
		{
			Debug.Log("deadShapeAnimators cleanup");
			foreach(KeyValuePair<CHMatchType, KABounceMissedShapeAnimator> kvp in deadShapeAnimators)
			{
				kvp.Value.Remove();
			}
			_deadShapes = null;
		}
	}

	private void EndTutorial(float delay)
	{
		StartCoroutine(EndTutorialWithDelay(delay));
	}

	private IEnumerator EndTutorialWithDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		EndTutorial();
	}

	private void EndTutorial()
	{
		Debug.Log("EndTutorial");
		tutorialRunning = false;

		IsTutorialComplete = true;
		SetTutorialStage(KATutorialStage.Invalid);
		DisableFireballSpawning = false;
		fireballTutorialComplete = true;

		if (fullTutorial) {
			Debug.Log("EndTutorial - Reward Effect trigger");
			tutorialUI.TriggerRewardEffect(delegate() {
				Debug.Log("EndTutorial - Reward Effect complete");
				tutorialScreen.Hide();
				tutorialUI.SetGameScoreUIVisible(true);
			}, true);
		}
		else {
			tutorialScreen.Hide();
			tutorialUI.SetGameScoreUIVisible(true);
		}
	}

	// Re-enable things after a mismatch (resets the ball/bounce controller for a fresh start after the LOSE label clears)
	private IEnumerator EnableFallFromTop(float delay)
	{
		yield return new WaitForSeconds(delay);
		EnableFallFromTop();
	}

	private void EnableFallFromTop()
	{
		if (tutorialStage == KATutorialStage.ShapeMatch) {
			tutorialBounceController.Enable();
			tutorialBounceController.FallFromTop(false);
			ball.SetVisible(true, false);

		}
	}


	/// Fireball Avoid stage ------------------------------------------------------------------------------------------------


	/// Occurs when the FireballAvoid tutorial phase begins (even though the fireball cannot have been spawned yet)
	private void OnFireAvoid()
	{
		// start listenig to events here

		CHGameManager.OnPlatformPieceLost -= HandleOnPlatformPieceLost;
		CHGameManager.OnPlatformPieceLost += HandleOnPlatformPieceLost;

		fireballMessageCountRemaining = fireballMessageCountMax;

		tutorialScreen.Hide(true);
		tutorialUI.SetGameScoreUIVisible(true);
	}

	/// Handles the platform losing a piece through a mismatch, this calls a slow mo effect to allow for a better fireball showing, amongst a few other bits.
	private void HandleOnPlatformPieceLost()
	{
		Debug.LogFormat("HandleOnPlatformPieceLost - !DisableFireballSpawning: {0}, fullTutorial: {1}, tutorialStage==FireAvoid?: {2}", !DisableFireballSpawning, fullTutorial, tutorialStage == KATutorialStage.FireAvoid);
		if(!DisableFireballSpawning && fullTutorial && tutorialStage == KATutorialStage.FireAvoid)
		{
			CHGameManager.OnPlatformPieceLost -= HandleOnPlatformPieceLost;
			ForceFireballSpawn = true;
			DisableFireballSpawning = false;
		}
	}

	/// Requested by the LSC manager when fading out to room, this displays the fire avoid DORVEZALabel on queue.
	public static void DisplayFireballAvoid()
	{
		if(Singleton<KATutorialManager>.Exists)
		{
			Singleton<KATutorialManager>.Instance._DisplayFireballAvoid();
		}
	}

	private void _DisplayFireballAvoid()
	{
		if (tutorialStage == KATutorialStage.FireAvoid && fullTutorial && fireballMessageCountRemaining > 0) {
			ShowFireballInstructionMessage();
		}
	}

	private void ShowFireballInstructionMessage()
	{
		Debug.Log("<color=#ffff00ff>ShowFireballInstructionMessage</color>");
		fireballMessageDisplayed = true;
		tutorialScreen.Show();
		tutorialUI.matchToGo.SetVisible(false);
		tutorialUI.fireInstructionLabel.SetVisible(true);
		tutorialUI.fireInstructionLabel.SetAlpha(1f);
		tutorialUI.fireWarningLabel.SetVisible(false);
		CHPlatformPiece platformPiece = CHGameManager.Platform.GetRandomFallenPlatformPiece();
		if (platformPiece != null) {
			KALavaHole lavaHole = platformPiece.lavaHole;

			highlightEffect = PrefabManager.lavaHoleHighlightEffectPool.GetInstance();
			highlightEffect.transform.parent = lavaHole.transform;
			highlightEffect.transform.localPosition = Vector3.zero;
			highlightEffect.transform.localRotation = Quaternion.identity;
			highlightEffect.Show(3);
		}
		else {
			Debug.LogError("Fallen Platform Piece could not be found - there should be one now so something is probably wrong.");
		}

		DORVEZATimeFlow.SlowMotion(1.2f, 1.9f, 0.05f, delegate() {

		}, true);
	}

	/// Handles the tutorial bounces on the Fireball Avoid tutorial stage
	private void OnFireAvoidBounce()
	{
	}

	/// Handles the shape change events on the Fireball Avoid tutorial stage
	private void OnFireAvoidShapeChanged()
	{
		Debug.Log(string.Format("OnFireAvoidShapeChanged: IsFireball? {0}, Force? {1}", CHGameManager.Ball.CurrentShape.IsFireball, ForceFireballSpawn));
		if (CHGameManager.Ball.CurrentShape.IsFireball && fullTutorial) {
			CHGameManager.Ball.StopDeath();
		}
	}

	/// Triggers fireball event
	public static void TriggerOnFireballSpawned()
	{
		if(Singleton<KATutorialManager>.Exists)
		{
			Singleton<KATutorialManager>.Instance.OnFireballSpawned();
		}
	}

	private void OnFireballSpawned()
	{
		if (fireballMessageCountRemaining > 0 && !fireballMessageDisplayed) {
			fireballMessageCountRemaining--;
			ForceFireballSpawn = true;
			ShowFireballInstructionMessage();
		}
	}

	/// [Fireball 'Avoid' Tutorial] Occurs when a fireball hits off the edge of the world. This is critical for some reason
	/// as it turns off the fireball spawning once the first is played (so that we control each individual one in game, which sucks?)
	public static void FireballHitFallenPlatform()
	{
		if(Singleton<KATutorialManager>.Exists)
		{
			Singleton<KATutorialManager>.Instance.OnFireballHitFallenPlatform();
		}
	}

	private void OnFireballHitFallenPlatform()
	{
		if (fullTutorial && tutorialStage == KATutorialStage.FireAvoid) {

			// allow more fireballs to spawn
			DisableFireballSpawning = false;
			ForceFireballSpawn = false;

            CHGameManager.Ball.SetCanBeKilled(true);

			if (fireballMessageCountRemaining <= 0) {
				OnFireAvoidComplete();
			}
            else {
				HideFireAvoidMessage();
			}
		}
	}

	/// Handles the hiding of the fireball Avoid tutorial stage.
	private void HideFireAvoidMessage()
	{
		if (highlightEffect != null) {
			highlightEffect.Hide(0.8f);
		}

		tutorialScreen.tutorialUI.fireInstructionLabel.Animate(0.4f, 0f, 1);
		tutorialUI.TriggerRewardEffect(delegate() {
			tutorialScreen.Hide();
			fireballMessageDisplayed = false;
		});
    }

	/// Handles the fireball Avoid completion, when the 3rd fireball has successfully been 'avoided' (aka, it hit the platform off-screen, yay)
	private void OnFireAvoidComplete()
	{
		Debug.Log("OnFireAvoidComplete -----------------------");
		KATutorial.Message_AvoidFireball = false;
		fireballTutorialComplete = true;
		// set local state handling
		ForceFireballSpawn = false;
		DisableFireballSpawning = false;

		HideFireAvoidMessage();

		// throw this checkpoint away
		KATutorial.Checkpoint_FireAvoid = false;

		SetTutorialStage(KATutorialStage.CoinCollect);
	}

	private void OnCoinCollect()
	{
		Debug.Log("OnCoinCollect");
		if(tutorialStage == KATutorialStage.CoinCollect && fullTutorial)
		{
			KATutorial.Message_TiltToCollect = true;
		}
	}

	public static void TriggerTiltToCollect()
	{
		if(Singleton<KATutorialManager>.Instance != null)
		{
			Singleton<KATutorialManager>.Instance._TriggerTiltToCollect();
		}
	}

	private void _TriggerTiltToCollect()
	{
		if(tutorialStage == KATutorialStage.CoinCollect)
		{
			KATutorial.Message_TiltToCollect = false;
			DisableFireballSpawning = true;
			tutorialScreen.tutorialUI.HideAllLabels(false);
			tutorialScreen.Show();
			tutorialScreen.tutorialUI.tiltInstructionLabel.SetVisible(true);
			tutorialScreen.tutorialUI.tiltInstructionLabel.Animate(1f, 1f, 0f);
			tutorialScreen.tutorialUI.tiltVisual.SetVisible(true);
			tutorialScreen.tutorialUI.tiltVisual.Animate(1f, 1f, 0f);
            DORVEZATimeFlow.SlowMotion(0.4f, 2f, 0.1f, OnCoinCollectComplete);
		}
	}

	private void OnCoinCollectComplete()
	{
        tutorialScreen.tutorialUI.tiltInstructionLabel.Animate(0.5f, 0f);
		tutorialScreen.tutorialUI.tiltVisual.Animate(0.5f, 0f);

		EndTutorial(0.6f);
		KATutorial.Checkpoint_CoinCollect = false;
	}

	public static void LogTutorialData()
	{
		Debug.Log(DORVEZA.Dbg.Util.GetAllPropertiesAndFields<KATutorialManager>(Singleton<KATutorialManager>.Instance));
	}

	public static void TriggerOnTutorialScreenVisiblityChanged(bool isVisible)
	{
		if(OnTutorialScreenVisiblityChanged != null)
		{
			OnTutorialScreenVisiblityChanged(isVisible);
		}
	}

	public static void OnGameQuit()
	{
		if(Singleton<KATutorialManager>.Exists)
		{
			Singleton<KATutorialManager>.Instance.HandleOnGameQuit();
		}
	}

	// Handles game exit (due to app going background, etc.)
	private void HandleOnGameQuit()
	{
		ForceFireballSpawn = false;
		if(tutorialStage == KATutorialStage.FireAvoid)
		{
			Debug.Log("Set tutorial stage to fireball on return");
			KATutorial.Checkpoint_FireAvoid = true;
			KATutorial.Checkpoint_CoinCollect = false;
		}
		else if(tutorialStage == KATutorialStage.CoinCollect)
		{
			Debug.Log("Set tutorial stage to Coin Collect on return");
			KATutorial.Checkpoint_FireAvoid = false;
			KATutorial.Checkpoint_CoinCollect = true;
		}
	}
}
