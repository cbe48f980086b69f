/*
 * Runs one play session of the bounce game as a singleton. Awake subscribes it to global
 * game-state, pause, restart and UI button events. When the state moves from menu to game it wires
 * the ball and platform together and then drives the intro, tutorial, play, game-over segue and
 * end-screen phases. Each bounce the ball reports goes through OnBounce, which updates the perfect
 * chain, score, god mode, mask countdown and coin-rush trigger and then raises static events for
 * other components. Game speed, the score manager and game stats live on the instance and are
 * reached through static wrappers, many of which check for an instance first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DORVEZA.Analytics;
using DORVEZA.Extensions.Transform_;
using DORVEZA.UI;

/// <summary>
/// These attributes guarantee both transition managers sit on the same GameObject, so the lazy
/// GetComponent getters below can find them.
/// </summary>
[RequireComponent(typeof(KACoinRushTransitionManager))]
[RequireComponent(typeof(KAGameOverTransitionManager))]
public class CHGameManager : Singleton<CHGameManager>, IBounceShapeEventResponder, IScoreEventResponder, ITriggerCollisionHandler
{
  static bool wasFirstPlay = false;
  /// <summary>
  /// The ball's shape type chosen in SetupGame. It selects the starting platform piece and sets the
  /// yaw of the intro spin platform.
  /// </summary>
  CHMatchType startType;

  /// <summary>
  /// Returns null when no manager exists, so callers that run during scene changes must handle a
  /// null parent.
  /// </summary>
  public static Transform LavaHoleParent { get{ return Instance != null?Instance.lavaHoleParent:null; } }

  public CHPlatform platform;
	public CHBounceShape ball;

  public Transform volcanoTransform;
  public Transform lavaHoleParent;
  public CHGameBackground background;

  public DORVEZAPhysicsSpawner coinLossSpawnerPrefab;
  CHScoreManager scoreManager;
  KAGameStats gameStats;

  public ParticleSystem respawnParticleEffect;

  public KATutorialPlatformHighlight tutorialPlatformHighlightPrefab;

  bool gameInputDisabled = false;
  /// <summary>
  /// Base speed factor. IncrementGameSpeed raises it by gameSpeedModifier, _SlowGameSpeed cuts it
  /// by gameSpeedSlowByPercentOnDeath, and turbo mode doubles the value that GameSpeed() reports.
  /// </summary>
  public float gameSpeed = 1.0f;
  public float gameSpeedModifier = 0.03f;
  public float gameSpeedSlowByPercentOnDeath = 0.3f;

  /// <summary>
  /// Set once the final death begins. While it is set, the next bounce goes to OnGameOverBounce
  /// instead of scoring.
  /// </summary>
  bool gameOverSegue = false;
  bool paused = false;

  int resumeCountdownMax = 3;
  /// <summary>
  /// Set when an unpause is requested and cleared when the resume countdown ends. Until then
  /// OnPauseButtonPressed ignores presses.
  /// </summary>
  bool countdownActive = false;
  int resumeCountdownCounter = 0;

  public KAMovingCollectable movingTargetMask;
  /// <summary>
  /// Number of masks used up this game. Each one adds movingTargetBounceIncrement bounces to the
  /// next mask countdown.
  /// </summary>
  int movingTargetSummonCount;
  bool movingTargetCountdownActive = false;

  PrefabPool<KAMovingCollectable> movingTargetPool = null;
  /// <summary>
  /// Creates the pool from movingTargetMask on first access rather than at load time.
  /// </summary>
  private PrefabPool<KAMovingCollectable> MovingTargetPool
  {
    get
    {
      if (movingTargetPool == null)
        movingTargetPool = new PrefabPool<KAMovingCollectable>(movingTargetMask, 1, false, 0);
      return movingTargetPool;
    }
  }

  public Transform lavaEmergePrefab;

  public KAIntroPlatform introSpinPlatform;

  public KAAutoPlay autoPlay;

  public KAMoonGameTransitionManager moonToGameTransitionManager;

  /// <summary>
  /// These events are static, so handlers stay attached across instances until they are removed,
  /// which is why OnDestroy also detaches HandleOnIntroFinished.
  /// </summary>
  public delegate void KAGameEvent();
  public static event KAGameEvent OnGodModeEnabled = null;
  public static event KAGameEvent OnGodModeDisabled = null;
  public static event KAGameEvent OnLightningStrike  = null;
  public static event KAGameEvent OnTutorialComplete = null;
  public static event KAGameEvent OnGameComplete     = null;
  public static event KAGameEvent OnIntroFinished     = null;
  public static event KAGameEvent OnThemeChange      = null;
  public static event KAGameEvent OnShapeBounced     = null;
  public static event KAGameEvent OnShapeFall        = null;
  public static event KAGameEvent OnShapeBounceMissed= null;
  public static event KAGameEvent OnShapeChanged     = null;
  public static event KAGameEvent OnScoreMilestoneAchieved = null;
  public static event KAGameEvent OnGameEnd = null;
  public static event KAGameEvent OnPreGameQuit = null;
  public static event KAGameEvent OnPlatformSpinStop = null;
  public static event KAGameEvent OnMultiplierChange = null;
  public static event KAGameEvent OnMaskCollect = null;
  public static event KAGameEvent OnMaskComplete = null;
  public static event KAGameEvent OnPlatformPieceLost = null;
  public delegate void KAPlatformPieceGameEvent(CHPlatformPiece piece);
  public static event KAPlatformPieceGameEvent OnPlatformPieceChanged = null;

  /// <summary>
  /// Formats the current mask countdown state for debug display. It reads Instance directly.
  /// </summary>
  public static string MaskDebugString
  {
    get
    {
      return string.Format("BounceCounter:{0} SummonCount:{1} Actv:{2}",
                           Instance.movingTargetBounceCounter,
                           Instance.movingTargetSummonCount,
                           Instance.movingTargetCountdownActive);
    }
  }

  /// <summary>
  /// Returns this manager's own gameState field, which changes when the tutorial ends, the end
  /// screen shows or the game resets. It is a separate value from KAGameStateManager.GameState.
  /// </summary>
  public static KAGameState GameState
  {
    get { return Instance.gameState; }
  }

  /// <summary>
  /// Filled in TriggerGameStart from objects tagged "Lightning". The index of the bolt flashed last
  /// is passed back into RandomIndex on each strike, and -1 means no bolt has flashed yet.
  /// </summary>
  List<KALightning> lightningBolts = new List<KALightning>();
  int lightningBoltActiveIndex = -1;

  static bool isFirstPlay = true;

  static bool AutoPlayOverride = false;
  public static bool IsAutoPlayOverride { get { return AutoPlayOverride; } }
  /// <summary>
  /// True only when an instance exists, the override is off, autoPlay is assigned and that
  /// component is enabled. With the override on it reads false even though ToggleAutoPlayOverride
  /// enables the component.
  /// </summary>
  public static bool IsAutoPlay
  {
    get { return Instance != null && !AutoPlayOverride && Instance.autoPlay != null? Instance.autoPlay.enabled : false; }
  }

  KAGameUIScreen _gameUI;
  /// <summary>
  /// Caches the screen lookup. While the cache is null the lookup is retried on every access.
  /// </summary>
  KAGameUIScreen GameUI
  {
    get { return _gameUI == null? _gameUI = GLTUI.GetScreen<KAGameUIScreen>() : _gameUI; }
  }

  KAGameUIOverlayScreen _gameOverlayUI;
  KAGameUIOverlayScreen GameOverlayUI
  {
    get { return _gameOverlayUI == null? _gameOverlayUI = GLTUI.GetScreen<KAGameUIOverlayScreen>() : _gameOverlayUI; }
  }






  /// <summary>
  /// Counts consecutive perfect bounces. One or more turns on the speed-orb effect, two or more the
  /// eye trails, and reaching perfectChainGodTrigger turns on god mode.
  /// </summary>
  int perfectChainCount = 0;
  public static bool GodModeEnabled
  {
    get { return Instance != null? Instance.godModeEnabled : false;}
  }
  public static bool EffectEyeTrails
  {
    get { return Instance != null? (Instance.perfectChainCount >=2) : false; }
  }
  public static bool EffectSpeedOrb
  {
    get { return Instance != null? (Instance.perfectChainCount >=1) : false;}
  }
  /// <summary>
  /// Returns a difficulty tier from score and bounce count. Score 15 with 4 bounces gives -2. Score
  /// 30 with 10 bounces gives -1, and score 30 with 20 bounces gives 0. Score 250 gives
  /// CeilToInt(250 / 100) = 3. With no instance it returns -1.
  /// </summary>
  public static int DifficultyLevel
  {
    get
    {
      if(Instance != null)
      {
        float score = Instance.scoreManager.Score;
        int bounces = Instance.gameStats.BounceTotal;

        if(score < 20 && bounces < 6)  return -2;
        if(score < 40 && bounces < 18) return -1;
        if(score < 60)                 return 0; //early game no movement
        
        return Mathf.CeilToInt(score / Instance.progressionStep);
      }

      return -1;
    }
  }
  // The leaderboard of the mode being played
  public static string LeaderboardId
  {
    // The identifier depends only on turbo mode, so turbo and classic scores go to separate
    // boards.
    get { return KATurboManager.TurboMode? "LEADERBOARD_ID_TURBO" : "LEADERBOARD_ID_CLASSIC"; }
  }
  /// <summary>
  /// Static, so it outlives a scene. LoadMainMenu and AddBounce(false) set it back to zero.
  /// </summary>
  public static int PerfectBounceCount { get; set; }
  public int movingTargetBounceMin = 5;
  public int movingTargetBounceMax = 20;
  public int movingTargetBounceIncrement = 10;
  /// <summary>
  /// Bounces left before a mask spawns. -1 means no countdown yet, and OnMaskUseComplete and
  /// ResetMovingTarget park it at large values so a new countdown always replaces it.
  /// </summary>
  int movingTargetBounceCounter = -1;
  /// <summary>
  /// These objects are deactivated when the end screen starts and reactivated on restart.
  /// </summary>
  public List<GameObject> hideOnFinish = new List<GameObject>();
  bool godModeEnabled = false;
  int bankedCoinCount = 0;
  /// <summary>
  /// Counts normal and rush coins collected in this game. It is copied into
  /// gameStats.CoinsCollected and zeroed on restart.
  /// </summary>
  int coinsTotal;
  public static int CompletedCoinRushCount
  {
    get
    {
      if (Exists && Instance.gameStats != null)
        return Instance.gameStats.Rushes;
      return 0;
    }
  }

  /// <summary>
  /// Perfect bounces in a row needed for god mode.
  /// </summary>
  int perfectChainGodTrigger = 3;
  /// <summary>
  /// Points per theme step. AddBounceScore uses it to detect theme changes and DifficultyLevel uses
  /// it to scale difficulty.
  /// </summary>
  int progressionStep = 100;

  KACoinRushTransitionManager _coinRushTransitionManager = null;
  public KACoinRushTransitionManager coinRushTransitionManager
  {
    get
    {
      if (_coinRushTransitionManager == null)
      {
        _coinRushTransitionManager = GetComponent<KACoinRushTransitionManager>();
      }

      return _coinRushTransitionManager;
    }
  }

  KAGameOverTransitionManager _gameOverTransitionManager = null;
  public KAGameOverTransitionManager gameOverTransitionManager
  {
    get
    {
      if (_gameOverTransitionManager == null)
      {
        _gameOverTransitionManager = GetComponent<KAGameOverTransitionManager>();
      }

      return _gameOverTransitionManager;
    }
  }



  bool firstGameSession = false;
  DORVEZA.Analytics.GameSession gameSession;
  int previousScore = 0;


  public static CHBounceShape Ball { get { return Instance != null && Instance.ball != null? Instance.ball : null; } }
  public static CHPlatform Platform { get { return Instance != null && Instance.platform != null? Instance.platform : null; } }
  /// <summary>
  /// For example, turbo with gameSpeed 1.5 gives GameSpeed() 3 and a result of about 0.333, which
  /// TriggerLightningStrikeEffect uses as the shake duration.
  /// </summary>
  public static float InverseGameSpeed { get { return 1.0f / GameSpeed(); } }

  /// <summary>
  /// Maps the perfect-bounce streak to a multiplier: 0 gives 1, 1 gives 2, and 2 or more gives 4.
  /// </summary>
  public static int ScoreMultiplier
  {
    get
    {
      if (PerfectBounceCount <= 0)
      { return 1; }
      else if (PerfectBounceCount == 1)
      { return 2; }
      else
      { return 4; }
    }
  }

  /// <summary>
  /// Turbo doubles the streak multiplier, so a streak of 2 or more gives 8.
  /// </summary>
  public static int ScoreMultiplierTurboAffected
  {
    get { return (KATurboManager.TurboMode)? ScoreMultiplier * 2 : ScoreMultiplier; }
  }

  /// <summary>
  /// Each subscription here is removed in OnDestroy, so a destroyed manager is not called by the
  /// static event sources.
  /// </summary>
  void Awake()
  {
    DORVEZAGameEventManager.GameStart   += GameStart;
    DORVEZAGameEventManager.GameOver    += GameOver;
    DORVEZAGameEventManager.GamePaused  += GamePaused;
    DORVEZAGameEventManager.GameUnpaused+= GameUnpaused;
    DORVEZAGameEventManager.GameRestart += GameTransitionToRestartState;
    UIController.OnPauseButtonPressed += OnPauseButtonPressed;
    UIController.OnQuitButtonPressed += OnQuitButtonPressed;
    UIController.OnRestartButtonPressed += OnRestartButtonPressed;
    KAGameStateManager.OnGameStateChange += OnGameStateChange;
    DORVEZAApplication.OnApplicationWillEnterBackground += OnApplicationWillEnterBackground;
  }

  /// <summary>
  /// Also detaches HandleOnIntroFinished, which is still attached if the manager is destroyed
  /// before the intro finishes.
  /// </summary>
  void OnDestroy()
  {
    DORVEZAGameEventManager.GameStart   -= GameStart;
    DORVEZAGameEventManager.GameOver    -= GameOver;
    DORVEZAGameEventManager.GamePaused  -= GamePaused;
    DORVEZAGameEventManager.GameUnpaused-= GameUnpaused;
    DORVEZAGameEventManager.GameRestart -= GameTransitionToRestartState;
    UIController.OnPauseButtonPressed -= OnPauseButtonPressed;
    UIController.OnQuitButtonPressed -= OnQuitButtonPressed;
    UIController.OnRestartButtonPressed -= OnRestartButtonPressed;
    KAGameStateManager.OnGameStateChange -= OnGameStateChange;
    DORVEZAApplication.OnApplicationWillEnterBackground -= OnApplicationWillEnterBackground;
    OnIntroFinished -= HandleOnIntroFinished;
  }
  //
  // -- GAME STATE CALLBACKS ---------
  //
  void GameStart()
  {
    // KillType, OnGameOverBounce, restart and quit overwrite this default with the actual reason
    // before the session ends.
    KAStats.SessionEndAction = KANO.Analytics.DeathByUnknown; //Assume the worst

    DisableGodMode();
    KATutorial.Message_TiltToCollect = false;

    movingTargetSummonCount = 0;
    KAMaskManager.Reset();

    ball.SetVisible(false);
    // Clears any time scale or pause flag left from a previous game, without the unpause sound.
    UnpauseGame();
    SetupGame();
    wasFirstPlay = false;
    // Captured here because GameOver clears KASettings.FirstPlay at the end of the game.
    firstGameSession = KASettings.FirstPlay;

    LoadFriendScores();

    CHGameCamera.ZoomCam(0f);

    KATutorialManager.Reset();

    // Must follow SetupGame, because the intro platform's rotation comes from the startType that
    // SetupGame sets.
    TriggerIntroPlatform();


    gameSession = new DORVEZA.Analytics.GameSession();
    gameSession.Start(KAStats.SessionStartAction);
  }

  /// <summary>
  /// Removes any coin-rush handler left armed from an earlier game, then picks a random ball shape
  /// and activates the platform piece of the same type.
  /// </summary>
  void SetupGame()
  {
    perfectChainCount = 0;
    OnShapeChanged -= HandleOnShapeChangedCoinRush;
    coinRushEventActive = false;
    RestartedFromEndScreen = false;
    UpdateScoreLabel(true, 0);

    ball.UpdateShapeRandom();
    ball.SetVisible(false);
    startType = ball.CurrentShape.type;
    ball.shadowProjector.SetShape(ball.CurrentShape);

    platform.SetActivePlatform(startType, 2);
    platform.ResetPlatformPerfect();
  }
  void GameTransitionToRestartState ()
  {
    // Copied first because SetupGame, called further down, sets RestartedFromEndScreen back to
    // false.
    bool wasRestartedFromEndScreen = RestartedFromEndScreen;

    DisableGodMode();

    Ball.gameObject.SetActive(false);

    KATutorial.Message_TiltToCollect = false;
    KATutorialManager.Reset();

    KACoinSpawner.RemoveCoins();
    DORVEZATimerManager.RemoveAllTimers();
    movingTargetSummonCount = 0;
    KAMaskManager.Reset();
    if (gameStats != null) gameStats.Reset();
    coinsTotal = 0;
    gameSession = new DORVEZA.Analytics.GameSession();
    gameSession.Start(KAStats.SessionStartAction);

    // OnGameStateChange only starts a game when the previous state was Menu, so this state change
    // alone does not run TriggerGameStart again.
    KAGameStateManager.SetGameState(KAGameState.Game);

    gameSpeed = 1.0f;
    paused = false;
    AutoPlayOverride = false;
    godModeEnabled = false;
    perfectChainCount = 0;
    KAGodRocks.Reset();

    DisableGodMode();
    KACoinSpawner.RemoveCoins();
    KAMovingCollectable.ResetMask();
    KAMovingCollectable.RemoveAll();
    // Passing true parks the mask counter at 9999, so the next countdown sets a fresh value.
    ResetMovingTarget(true);

    scoreManager.Reset();
    UpdateScoreLabel(true, 0);

    //This occurs AFTER death and the ball is disabled.
    platform.Reset();
    // The platform is kept inside the volcano at a fixed local height during the restart.
    // GameRestart later moves it back under the volcano's parent.
    platform.SetInputDisabled(false);
    SetupGame();

    platform.transform.parent = volcanoTransform;
    platform.transform.localPosition = Vector3.up * 20.32748f;

    gameOverSegue = false;

    // Undoes TriggerHideOnFinish, which hid these objects when the end screen started.
    foreach(GameObject targetHide in hideOnFinish)
      targetHide.SetActive(true);

    GLTUI.LazySetVisible<KARestartLivesModal>(false, immediate: true);
    GLTUI.LazyGet<KATutorialScreen>((screen) =>
    {
      screen.Hide(false);
      (screen as KATutorialScreen).tutorialUI.HideAllLabels(true);
    });

    //Reset the Game Speed so that 'tut drop' does not wait, when game plays tut after watching rewarded video.
    Time.timeScale = 1.0f;

    // Coming from the end screen, the game-over transition runs in reverse first and GameRestart
    // runs in its completion callback. Otherwise the background is reset and play restarts at
    // once.
    if (wasRestartedFromEndScreen)
    {
      // The game has pvc bg on game screen.
      background.SetThemeWithIndex(0);
      gameOverTransitionManager.ReturnToGame(() => { GameRestart(); });
    }
    else
    {
      background.Reset();
      GameRestart();
    }
  }

  /// <summary>
  /// Hides the end overlay, returns the platform to its play position and restarts the tutorial
  /// flow at the shape-match stage rather than the full intro.
  /// </summary>
  void GameRestart()
  {        
    GLTUI.LazySetVisible<KAEndScreenOverlay>(false, immediate: true);
    platform.transform.parent = volcanoTransform.parent;
    platform.transform.localPosition = Vector3.up * -0.3f;

    this.ball.OnGameRestart();

    KATutorialManager.Reset();
    KATutorialManager.Setup(skipToShapeMatch: true);
  }

  /// <summary>
  /// Ends the analytics session first. Clearing FirstPlay afterwards means firstGameSession,
  /// captured in GameStart, keeps the value from the start of this game.
  /// </summary>
  void GameOver()
  {
    EndGameSession();

    //If first session then auto turn off, player has played game!
    if(KASettings.FirstPlay)
      KASettings.FirstPlay = false;
  }

  void EndGameSession ()
  {
    // The second argument marks a new best: score beats scoreManager.BestScore.
    gameSession.End(KAStats.SessionEndAction, scoreManager.Score > scoreManager.BestScore);

    Manager.LogGameSession(gameSession, gameStats);

    // Send score individually.
    DORVEZA.Analytics.Event scoreEvent = new DORVEZA.Analytics.Event(KANO.Analytics.Score, scoreManager.Score);
    // Adds the score grouped by GroupAsRange with a step of 50 as segmentation data.
    scoreEvent.AddSegmentationDataInline(new object[] {
      KANO.Analytics.Score, DORVEZA.Analytics.Util.GroupAsRange(scoreManager.Score, 50)
    });
    Manager.LogEvent(scoreEvent);
  }

  /// <summary>
  /// Stops scaled time, flags the pause and pauses the analytics session so paused time is kept
  /// separate.
  /// </summary>
  void GamePaused()
  {
    Time.timeScale = 0f; //leave this alone some things are tweened and some things are lerped and some things ignore this and then should not use this time method

    paused = true;

    if (gameSession != null)
      gameSession.Pause();

    KASoundManager.Play(KASoundEvent.Game_Paused, null);
  }

  /// <summary>
  /// Only a paused game starts the countdown, so extra unpause events do nothing.
  /// </summary>
  void GameUnpaused()
  {
    if (paused)
    {
      resumeCountdownCounter = resumeCountdownMax;
      StartCoroutine(GameResumeCountdown());
    }
  }

  /// <summary>
  /// Waits one real second per count, three times with resumeCountdownMax at 3. The scaled
  /// WaitForSeconds would never finish while timeScale is 0.
  /// </summary>
  IEnumerator GameResumeCountdown()
  {
    while(resumeCountdownCounter > 0)
    {
      resumeCountdownCounter--;
      yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(1));
    }

    countdownActive = false;

    UnpauseGame(true);
  }

  /// <summary>
  /// Also called at every GameStart with playSound false. Only the countdown path plays the unpause
  /// sound.
  /// </summary>
  void UnpauseGame (bool playSound = false)
  {
    Time.timeScale = 1f;
    paused = false;

    if (gameSession != null)
      gameSession.Unpause();

    if (playSound)
      KASoundManager.Play(KASoundEvent.Game_Unpaused, null);
  }

  public static bool IsPaused()
  {
    return (Instance != null)? Instance.paused : false;
  }

  /// <summary>
  /// Routes through OnPauseButtonPressed, so the pause screen and pause event appear exactly as if
  /// the player had pressed pause.
  /// </summary>
  void OnApplicationWillEnterBackground ()
  {
    // Unity does not pause the game if user killed screen in App -> first move Alt-tab -> Click screen -> second move Alt-tab
    if (!Application.isEditor) // Tab-alt in Editor will pause the game so excepted here.
    {
      if (!paused && gameState == KAGameState.Game)
      {
        Debug.Log("OnApplicationWillEnterBackground - GAME PAUSE");
        OnPauseButtonPressed();
      }
    }
  }

  /// <summary>
  /// Unity calls this when the app is suspended or resumed. Only suspension during unpaused play
  /// opens the pause flow. The check on the manager's own gameState keeps the end screen and
  /// tutorial from being paused.
  /// </summary>
  void OnApplicationPause (bool pauseState)
  {
    if ((!Application.isEditor) && (pauseState) &&          //Paused in game, NOT editor
        (!paused) && (gameState == KAGameState.Game))       //While game running, but not paused already
    {
      OnPauseButtonPressed();
    }
  }

  public static void SetFirstPlay (bool firstPlay)
  {
    isFirstPlay = firstPlay;
  }

  void Start ()
  {}

  /// <summary>
  /// Entering play from the menu builds a new game, and coming back from the moon state ends a coin
  /// rush. Other transitions are ignored.
  /// </summary>
  void OnGameStateChange (KAGameState gameState)
  {
    if (gameState == KAGameState.Game &&
        KAGameStateManager.PreviousGameState == KAGameState.Menu)
      TriggerGameStart();


    if (gameState == KAGameState.Game &&
        KAGameStateManager.PreviousGameState == KAGameState.MoonReached)
      RushToGame();
  }

  /// <summary>
  /// Creates a new score manager and stats object for each entry from the menu. It links ball and
  /// platform before raising the game-start event, because GameStart, which handles that event,
  /// uses both.
  /// </summary>
  void TriggerGameStart ()
  {
    KAMovingCollectable.ResetMask();
    scoreManager = new CHScoreManager(this);
    gameStats = new KAGameStats();

    ball.SetPlatform(platform);
    ball.SetEventResponder(this);
    platform.SetBounceShape(ball);

    GameObject[] bolts = GameObject.FindGameObjectsWithTag("Lightning");
    foreach (GameObject boltObject in bolts)
    {
      lightningBolts.Add(boltObject.GetComponent<KALightning>());
    }

    DORVEZAGameEventManager.TriggerGameStart();

    UpdateScoreLabel(false);
  }

  /// <summary>
  /// Tells listeners the current game is being left, either on restart or on return to the main
  /// menu.
  /// </summary>
  static void TriggerPreGameQuit()
  {
    if (OnPreGameQuit != null)
      OnPreGameQuit();
  }

  void Update ()
  {
    // when back key is pressed.
    if (Input.GetKeyDown(KeyCode.Escape))
    {
      // In the menu the back key closes the language modal, then the settings screen, and only on
      // the bare main screen quits the app.
      switch (KAGameStateManager.GameState)
      {
        case KAGameState.Menu:
            if (GLTUI.IsScreenVisible<KASettingsScreen>())
            {
                if (GLTUI.IsScreenVisible<KASelectLanguageModal>())
                {
                    GLTUI.GetScreen<KASelectLanguageModal>().Hide();
                }
                else
                { // Hide setting window if it is visble.
                    GLTUI.GetScreen<KASettingsScreen>().Hide();
                }
            }
            else
            { // Main screen, quite the app.
                Application.Quit();
            }
            break;
        case KAGameState.Game:
            // The end screen visible, go to main menu.
            if (GLTUI.IsScreenVisible<KAEndScreenOverlay>())
			      {
              // The overlay is hidden only after the main scene finishes loading, in the load's
              // completion callback.
              LoadMainMenu(() =>
              {
                GLTUI.GetScreen<KAEndScreenOverlay>().Hide(true);
              });         
            }
            
            if (!paused)
              UIController.Trigger(UIControllerEventKey.OnPauseButtonPressed);
            else
              UIController.Trigger(UIControllerEventKey.OnPauseButtonPressed);

            break;
      }
    }
  }

  /// <summary>
  /// True only on the frame the first touch begins.
  /// </summary>
  bool DidTouchDown()
  {
    return (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began);
  }

  public static void TriggerShapeFallEvent ()
  {
    if (OnShapeFall != null)
      OnShapeFall();
  }

  /// <summary>
  /// Does nothing when no manager exists.
  /// </summary>
  public static void TriggerGameOver ()
  {
    if (Instance != null)
      Instance._TriggerGameOver();
  }

  /// <summary>
  /// Resets speed, lets the tutorial clean up, and raises the global GameOver event, which in turn
  /// calls GameOver and ends the analytics session.
  /// </summary>
  void _TriggerGameOver ()
  {
    gameSpeed = 1.0f;

    KATutorialManager.OnGameQuit();

    DORVEZAGameEventManager.TriggerGameOver();
  }

  public static bool RestartedFromEndScreen;
  KAGameState gameState;

  //
  // -- GAME OVER SEGUE
  //

  public static void TriggerGameOverSegue ()
  {
    if (Instance != null)
      Instance._TriggerGameOverSegue();
  }

  /// <summary>
  /// Game-over events fire first. Then the flag makes the next bounce final, input is locked, the
  /// platform turns its remaining piece to the front and the ball stops its death handling.
  /// </summary>
  void _TriggerGameOverSegue ()
  {
    _TriggerGameOver();

    gameOverSegue = true;
    _SetGameInputDisabled(true);

    gameSpeed = 1.0f;

    platform.RotateRemainingPieceToFront();

    platform.platformWheelMomentum.ResetMomentum();

    platform.SetInputDisabled(true);

    ball.StopDeath();
  }

  public static bool IsGameOverSegueRunning ()
  {
    if (Instance != null)
      return Instance._IsGameOverSegueRunning();
    return false;
  }

  bool _IsGameOverSegueRunning ()
  {
    return gameOverSegue;
  }

  /// <summary>
  /// Bails out if the scene was torn down before the delayed call ran. BeatHighscore is computed
  /// before Save so it compares against the stored high score.
  /// </summary>
  void ShowEndScreenUI ()
  {
    if (scoreManager == null)
    {
      Debug.Log("ShowEndScreenUI - Screen destroyed, cancelling");
      return;
    }

    KAStats.BeatHighscore    = (scoreManager.Score > KAStats.HighScore);
    KAStats.CurrentScore     = scoreManager.Score;
    KAStats.TotalPointsEarned += scoreManager.Score;

    scoreManager.Save();

    // Reports the larger of the stored high score and this score. For example, high score 80 and
    // score 95 reports 95.
    int beatScore = Mathf.Max(KAStats.HighScore, scoreManager.Score);

    // report score to google play ranking
    Social.ReportScore(beatScore,
      KATurboManager.TurboMode? "LEADERBOARD_ID_TURBO" : "LEADERBOARD_ID_CLASSIC",
      success =>
    {
      Debug.Log("GooglePlay report score '" + beatScore + "', success: " + success);
    });

    ShowEndScreen();
  }

  void TriggerIntroPlatform ()
  {
    // Set introSpinPlatform position by preset bg theme index
    int themeIndex = (int)startType;

    // Each match type is a quarter turn apart. A type that casts to 1 gives a yaw of 90 + 180 =
    // 270 degrees.
    introSpinPlatform.transform.localRotation = Quaternion.Euler(0, themeIndex * 90 + 180, 0);

    // The handler removes itself when it runs, so it fires once per intro.
    OnIntroFinished += HandleOnIntroFinished;

    KASoundManager.Play(KASoundEvent.Platform_Enter, null);

    ball.inputController.Disable();

    ball.SetVisible(false, false);
    // The ball stays hidden at world height -20 while the intro runs. HandleOnIntroFinished sets
    // the same height again.
    ball.transform.SetY(-20, worldSpace: true);

    platform.SetVisible(false);
    introSpinPlatform.RunAnimation();
  }

  public static void TriggerOnIntroFinished()
  {
    if (OnIntroFinished != null)
      OnIntroFinished();
  }

  /// <summary>
  /// After the intro, the platform pieces lower over one second and the first tutorial step starts,
  /// or the tutorial flow starts without its intro steps when the tutorial is off.
  /// </summary>
  void HandleOnIntroFinished()
  {
    OnIntroFinished -= HandleOnIntroFinished;

    platform.LowerPlatformPieces(1f);
    platform.SetVisible(true);
    ball.transform.SetY(-20, worldSpace: true);

    if (KATutorial.Enabled)
    {
      KATutorialManager.StartTutorial(1);
    }
    else
    {
      KATutorialManager.Setup(skipToShapeMatch: false);
    }
  }

  /// <summary>
  /// Destroys every object tagged IntroFacade, then shows the real platform.
  /// </summary>
  void _TriggerPlatformRiseComplete ()
  {
    GameObject[] introFacades = GameObject.FindGameObjectsWithTag("IntroFacade");

    foreach (GameObject introFacade in introFacades)
    {
      Destroy(introFacade);
    }

    platform.SetVisible(true);
  }

  public static void TriggerBallLoaderComplete ()
  {
    if (Instance != null)
      Instance._TriggerBallLoaderComplete();
  }

  /// <summary>
  /// Ends the loading phase: momentum is cleared, the ball shows its shape, tutorial-complete
  /// listeners fire, and the manager enters the Game state with the score UI visible.
  /// </summary>
  void _TriggerBallLoaderComplete ()
  {
    platform.ResetMomentum();
    ball.SetVisible(true);
    ball.UpdateShape();

    if (OnTutorialComplete != null) OnTutorialComplete();

    gameState = KAGameState.Game;

    if (GameUI != null)
      GameUI.Show();
  }

  /// <summary>
  /// Runs from the final bounce. Time scale goes back to 1 before the delayed end screen, so the
  /// one-second WaitForSeconds below runs at normal speed.
  /// </summary>
  void TriggerGameOverEndScreen ()
  {
    if (OnGameEnd != null) OnGameEnd();

    //Disable the time manipulation here, directly from death, this was moved from waiting till Triggering EndScreenUI
    //Leaving it in begotten problems, and also allowing for model movement while death is still waiting timescale to be null.
    Time.timeScale = 1.0f;
    firstGameSession = false;

    CHGameCamera.ShakeCamera(Vector3.one * 2, 4f);

    gameState = KAGameState.EndScreen;

    KASoundManager.Play(KASoundEvent.Death, null);

    TriggerHideOnFinish(false);

    StartCoroutine(ShowEndScreenUIWithDelay(1.0f));
  }

  /// <summary>
  /// Entries are checked for null because objects in the list may already be destroyed at this
  /// point.
  /// </summary>
  void TriggerHideOnFinish(bool isVisible = false)
  {
    foreach(GameObject targetHide in hideOnFinish)
    { //Cache and FindGameObject won't work here, objects registry in UI.cs has been unloaded
      if (targetHide != null)
        targetHide.SetActive(isVisible);
    }
  }

  IEnumerator ShowEndScreenUIWithDelay (float delay)
  {
    yield return new WaitForSeconds(delay);
    ShowEndScreenUI();
  }

  //
  // -- BOUNCE EVENT RESPONDER STUFF --------------------------
  //
  public static void OnFireballCollide()
  {
    // Assumes a manager and stats exist, as it reads them without a null check.
    Instance.gameStats.FireballsHit++;
  }

  public static void OnFireballSpawn()
  {
    Instance.gameStats.FireballsSpawned++;
    // During the fire-avoid tutorial stage, each spawn tells the tutorial to show its fireball
    // prompt.
    if (KATutorialManager.TutorialStage == KATutorialStage.FireAvoid)
    {
      Instance.DisplayFireballAvoid();
    }
  }

  void DisplayFireballAvoid ()
  {
    Debug.Log("DisplayFireballAvoid");
    KATutorialManager.TriggerOnFireballSpawned();
  }

  /// <summary>
  /// The tutorial flag gates the tilt prompt, so formations only trigger it while that message is
  /// enabled.
  /// </summary>
  public static void OnTiltCoinFormationSpawned ()
  {
    if (KATutorial.Message_TiltToCollect)
    {
      KATutorialManager.TriggerTiltToCollect();
    }
  }

  /// <summary>
  /// Starts the game-over transition, then raises OnGameComplete.
  /// </summary>
  void ShowEndScreen ()
  {
    gameOverTransitionManager.TriggerTransitionToGameOver();

    if (OnGameComplete != null) OnGameComplete();
  }

  /// <summary>
  /// Logs an error instead of throwing when there is no manager.
  /// </summary>
  public static void EndTutorial (bool cancelPlatformMomentum = true)
  {
    if (Instance != null)
    {
      Instance.SkipTutorial(cancelPlatformMomentum);
    }
    else
    {
      Debug.LogError("Cannot end tutorial - no gamemanager instance found");
    }
  }

  /// <summary>
  /// Puts play into a clean state: score and chain go to zero, god mode is cleared on both manager
  /// and ball, tutorial-complete listeners fire, and the score UI shows after one second if the
  /// tutorial screen is still up.
  /// </summary>
  void SkipTutorial(bool cancelPlatformMomentum = true)
  {
    platform.SetVisible(true);

    if (cancelPlatformMomentum)
      platform.ResetMomentum();

    ball.SetVisible(true);
    ball.DisableGodMode();

    perfectChainCount = 0;
    scoreManager.Score = 0;
    UpdateScoreLabel(true, 0);

    DisableGodMode();
    Ball.DisableGodMode();

    // Only when momentum is cancelled is the platform also snapped to the ball's current shape.
    if (cancelPlatformMomentum)
      platform.SetActivePlatform(ball.CurrentShape.type, 0);

    if (OnTutorialComplete != null) OnTutorialComplete();

    gameState = KAGameState.Game;

    if (GameUI != null)
    {
      if (GLTUI.IsScreenVisible<KATutorialScreen>())
      {
        Debug.Log("Tutorial screen visible, showing score ui with a delay");
        GameUI.Show(1f, true);
      }
      else
      {
        Debug.Log("Tutorial screen not visible, showing score ui now");
        GameUI.Show(true);
      }
    }
  }

  //
  // -- PLATFORM EVENT RESPONDER STUFF --------------------------
  //
  public static void TriggerOnPlatformSpinStop()
  {
    if (OnPlatformSpinStop != null) OnPlatformSpinStop();
  }
  /// <summary>
  /// Shakes the camera for InverseGameSpeed seconds, so faster play gives shorter shakes. It then
  /// flashes one randomly chosen bolt when any were found.
  /// </summary>
  public void TriggerLightningStrikeEffect()
  {
    CHGameCamera.ShakeCamera(new Vector3(0.4f, 0.7f, 0f), InverseGameSpeed);

    if (lightningBolts.Count > 0)
    {
      lightningBoltActiveIndex = DORVEZARandom.RandomIndex(lightningBolts.Count, 0, lightningBoltActiveIndex);
      lightningBolts[lightningBoltActiveIndex].Flash(1f);
    }
  }
  public static void SetGameInputDisabled (bool isGameInputDisabled)
  {
    if (Instance != null)
      Instance._SetGameInputDisabled(isGameInputDisabled);
  }
  /// <summary>
  /// Acts only when the value changes, so repeated calls don't reach the platform again.
  /// </summary>
  void _SetGameInputDisabled (bool isGameInputDisabled)
  {
    if (gameInputDisabled != isGameInputDisabled)
    {
      gameInputDisabled = isGameInputDisabled;
      platform.SetInputDisabled(gameInputDisabled);
    }
  }
  /// <summary>
  /// Holding Space in the editor forces 4. Otherwise the value is gameSpeed, doubled in turbo. With
  /// no manager it is 1.
  /// </summary>
  public static float GameSpeed ()
  {
    if (Instance != null)
    {
      if (Application.isEditor && Input.GetKey(KeyCode.Space))
      {
        return 4f; //for debugging speed settings for balance reasons
      }
      return Instance._GameSpeed();
    }
    return 1;
  }

  float _GameSpeed ()
  {
    return (KATurboManager.TurboMode)? 2 * gameSpeed : gameSpeed;
  }
  public static void IncrementGameSpeed ()
  {
    if (Instance != null)
      Instance._IncrementGameSpeed();
  }
  /// <summary>
  /// No speed-up during the tutorial, under autoplay or below 10 points. From 1.0, ten increments
  /// of 0.03 reach 1.3. The stats keep the highest speed reached.
  /// </summary>
  void _IncrementGameSpeed ()
  {
    if (KATutorialManager.IsTutorialRunning || CHGameManager.IsAutoPlay ||
        (scoreManager != null && scoreManager.Score < 10)) return;

    gameSpeed += gameSpeedModifier;
    gameStats.GameSpeed = Mathf.Max(gameStats.GameSpeed, gameSpeed);
  }

  public static void SlowGameSpeed()
  {
    if (Instance != null)
      Instance._SlowGameSpeed();
  }

  /// <summary>
  /// Scales speed down but never below 1. For example, 2.0 × 0.7 = 1.4, and 1.2 × 0.7 = 0.84, which
  /// is held at 1.
  /// </summary>
  void _SlowGameSpeed ()
  {
    gameSpeed = Mathf.Max(1.0f, gameSpeed * (1 - gameSpeedSlowByPercentOnDeath));
  }

  public static float FireballSpawnChance(bool previouslyFire = false)
  {
    if (Instance != null)
      return Instance._FireballSpawnChance(previouslyFire);
    return 0;
  }

  /// <summary>
  /// Tutorial force or disable flags decide first. Then there are no fireballs under 20 points or
  /// within 5 points of the next coin-rush score. Otherwise the chance depends on missing platform
  /// pieces: 1 gives 0.25 and 2 or more give 0.40. A fireball just before cuts that to 40%, so 0.40
  /// becomes 0.16.
  /// </summary>
  float _FireballSpawnChance (bool previouslyFire = false)
  {
    if (KATutorialManager.ForceFireballSpawn)
    {
      Debug.Log("<b><color=#ff0000ff>Fireballs are FORCED</color></b>");
      return 1.0f;
    }

    if (KATutorialManager.DisableFireballSpawning)
    {
      Debug.Log("<b><color=#ffff00ff>Fireballs are disabled</color></b>");
      return 0;
    }

    if (scoreManager.Score < 20)
    {
      return 0;
    }

    // For example, a rush trigger at 100 blocks fireballs from score 96 up, because 96 + 5 = 101
    // exceeds 100.
    if (scoreManager.Score+5 > KACoinRushManager.GetCoinRushTriggerScore(gameStats.Rushes))
    {
      Debug.Log("FIREBALL SPAWNING DISABLED BEFORE RUSHES");
      return 0;
    }

    int missingPieceCount = platform.MissingPlatformPieceCount;

    float spawnChance = 0;

    if (missingPieceCount == 1)
    {
      spawnChance = 0.25f;
    }
    else if (missingPieceCount >= 2)
    {
      spawnChance = 0.40f;
    }

    if (previouslyFire && spawnChance > 0)
    {
      spawnChance *= 0.4f;
    }

    // Stop fireballs from spawning near tilt formations and getting dodged by looping reverse-tilt
    if(KATutorial.Message_TiltToCollect && spawnChance > 0.0f)
    {
      // Any nonzero chance is dropped to zero while the tilt-to-collect message is active.
      Debug.Log("Suppressing fireball chance due to TiltToCollect");
      return 0.0f;
    }

    return spawnChance;
  }

  /// <summary>
  /// A match needs a raised current piece, a living ball shape that is not a fireball, and equal
  /// types.
  /// </summary>
  public static bool DoShapeAndPlatformMatch()
  {
    if (!((Platform.CurrentPlatformPiece.IsRaised &&
           Ball.CurrentShape.IsAlive) &&
          !Ball.CurrentShape.IsFireball)) return false;

    return (Ball.CurrentShape.type == Platform.CurrentPlatformPiece.type);
  }

  /// <summary>
  /// OnMultiplierChange fires only when the multiplier value actually moves. A streak going from 1
  /// to 2 changes it from 2 to 4 and fires the event, while 2 to 3 stays at 4 and fires nothing.
  /// </summary>
  public static void AddBounce (bool isPerfect)
  {
    int previousMultiplier = ScoreMultiplier;

    if (isPerfect)
    {
      PerfectBounceCount++;
    }
    else
    {
      PerfectBounceCount = 0;
    }

    // dispatch event if multiplier is changing.
    if (ScoreMultiplier != previousMultiplier && OnMultiplierChange != null)
      OnMultiplierChange.Invoke();
  }

  public static void ResetPerfectBounceCount ()
  {
    AddBounce(false);
  }

  /// <summary>
  /// The final bounce after the game-over segue. It records a completed session, clears coins,
  /// stops the ball bouncing and starts the end screen.
  /// </summary>
  public void OnGameOverBounce ()
  {
    KAStats.SessionEndAction = DORVEZA.Analytics.GameSession.SessionEndComplete;

    KACoinSpawner.RemoveCoins();

    ball.DisableBounce();
    ball.CurrentShape.Spin();
    TriggerGameOverEndScreen();
  }

  //
  // -- BOUNCE EVENT RESPONDER STUFF --------------------------
  //
  public void OnBounce () {

    // The bounce counts in the stats before branching, so the final game-over bounce is counted
    // too.
    ++gameStats.BounceTotal;

    if (gameOverSegue)
    {
      OnGameOverBounce();
    }
    else
    {
      // The chain update runs before AddBounceScore, so the perfect-bounce flag and the god-mode
      // state are set before points are added.
      bool wasPerfect = platform.IsPerfectAngle();

      if (wasPerfect)
      {
        AddPerfectBounce();
      }
      else
      {
        BreakPerfectChain();
      }

      AddBounceScore(wasPerfect);

      if (GodModeEnabled)
        TriggerLightningStrikeEffect();

      KAPlatformJump jumpAccuracy = platform.GetPlatformJumpAccuracy();

      //Play That noise!
      KASoundManager.Play(KASoundEvent.Bounce, null);
      // Perfect jumps get the god or perfect sound. Other accuracies use the current shape's own
      // jump sound on the ball's AudioSource.
      if (jumpAccuracy == KAPlatformJump.Perfect)
      {
        if (GodModeEnabled)
        { // For God Mode
          KASoundManager.Play(KASoundEvent.Bounce_God, null);
        }
        else
        {
          KASoundManager.Play(KASoundEvent.Bounce_Perfect, null);
        }
      }
      else
      {
        // Use the specialized game event
        KASoundManager.Play(ball.CurrentShape.GetSound_Jump(jumpAccuracy), ball.GetComponent<AudioSource>());
      }
    }

    // Bonus for perfect jumps
    if (platform.BounceChainCount > 1 && !IsAutoPlayOverride && !KATutorialManager.IsTutorialRunning)
    {
      // A chain of N bounces adds N - 1 bonus points, so a chain of 4 adds 3. There is no bonus
      // under the autoplay override or during the tutorial.
      AddScore(platform.BounceChainCount - 1, false);
    }

    // Starts a mask countdown once fewer than four shapes are alive and none is already running.
    if (!movingTargetCountdownActive && ball.AliveShapeCount < 4)
    {
      SetupMovingTargetCountdown();
    }

    KAMaskManager.OnShapeBounce();

    UpdateScoreGainedLabel();

    TriggerOnShapeBounce();

    // Stats and the move display are skipped on the final game-over bounce.
    if (!gameOverSegue)
    {
      gameStats.AddStats(perfectChainCount, platform.SpinCount, platform.BounceChainCount);

      if (GameUI != null)
      {
        GameUI.DisplayMove(perfectChainCount, platform.SpinCount, platform.BounceChainCount);
      }   
    }
  }

  public void OnBounceMissed ()
  {
    if (OnShapeBounceMissed != null)OnShapeBounceMissed();
  }

  /// <summary>
  /// Any listeners fire on every shape change. This is also where an armed coin rush waits to
  /// start.
  /// </summary>
  public void OnShapeUpdated (CHMatchType type)
  {
    if (OnShapeChanged != null) OnShapeChanged();
  }

  void TriggerOnShapeBounce()
  {
    if (OnShapeBounced != null) OnShapeBounced();
  }

  /// <summary>
  /// Reviving a platform piece brings back the ball shape of the same type and updates the mask
  /// logic.
  /// </summary>
  public static void OnPlatformPieceRevived(CHPlatformPiece platformPiece)
  {
    Debug.Log("Platform peice revived: " + platformPiece);
    if (Instance != null)
    {
      Instance.ReviveShapeWithType(platformPiece.type);
    }
  }

  void ReviveShapeWithType (CHMatchType type)
  {
    CHShape shape = ball.GetShapeWithType(type);

    if (shape != null)
    {
      shape.SetAlive(true);
    }

    OnShapeCountChanged();
  }

  public void OnBeatHighscore (int newHighscore, int previousHighscore)
  {
    DORVEZADebug.Log("Beat Highscore, was", previousHighscore, "now", newHighscore);
  }

  //
  // -- SCORE MANAGEMENT        ------------------------------
  //
  public static void AddSpin ()
  {
    // Spin points are withheld only while a fireball is the current shape during the fire-avoid
    // tutorial.
    if(KATutorialManager.TutorialStage != KATutorialStage.FireAvoid ||
       !Ball.CurrentShape.IsFireball)
    {
      AddPoints(1);
      Instance.UpdateScoreLabel(false);
    }
  }

  public static void AddPoints(int points)
  {
    if (Instance != null)
      Instance.AddScore(points, false);
  }

  /// <summary>
  /// Every scoring path passes through here, so nothing is scored while the tutorial runs.
  /// </summary>
  void AddScore(int points, bool ignoreMultiplier = false)
  { // When add score, no more tut message.
    if (KATutorialManager.IsTutorialRunning) return;

    scoreManager.AddPoints(points, ignoreMultiplier);
  }

  public static void OnShapeCountChanged ()
  {
    KAMaskManager.OnShapeCountChanged();
  }
  /// <summary>
  /// A killed shape ends god mode, turns the shape into a zombie and updates the mask logic for the
  /// new shape count.
  /// </summary>
  public static void OnShapeKilled (CHShape shape)
  {
    if (Instance != null)
    {
      Instance.SetGodMode(false);
      shape.SetZombie();

      OnShapeCountChanged();
    }
  }

  public static void OnPlatformActivePieceChanged(CHPlatformPiece newActivePiece)
  {
    if (OnPlatformPieceChanged != null)
      OnPlatformPieceChanged(newActivePiece);
  }

  //
  // -- PERFECT CHAIN STUFF         ------------------------------

  void AddPerfectBounce()
  {
    // Neither the tutorial nor autoplay builds a chain. The stats track the highest multiplier
    // reached.
    if (KATutorialManager.IsTutorialRunning || CHGameManager.IsAutoPlay) return;

    perfectChainCount++;
    gameStats.MultiplierMax = Mathf.Max(gameStats.MultiplierMax, ScoreMultiplier);

    // Once the chain reaches the trigger, every further perfect bounce raises another lightning
    // strike. SetGodMode does nothing while god mode is already on.
    if (perfectChainCount >= perfectChainGodTrigger)
    {
      SetGodMode(true);
      TriggerLightningStrike();
    }
  }

  void TriggerLightningStrike()
  {
    if (OnLightningStrike != null) OnLightningStrike();
  }

  public static void ResetGodMode()
  {
    Instance.BreakPerfectChain();
  }

  /// <summary>
  /// Ends god mode, clears the chain and rewinds the perfect and god bounce sound sequences.
  /// </summary>
  void BreakPerfectChain()
  {
    SetGodMode(false);

    perfectChainCount = 0;

    // Reset Perfect jump and God perfect jump sound index.
    KASoundManager.ResetSoundIndex(KASoundEvent.Bounce_God);
    KASoundManager.ResetSoundIndex(KASoundEvent.Bounce_Perfect);
  }

  /// <summary>
  /// Runs the enable or disable side effects only on a real change unless forceChange is set.
  /// _ResetGame forces it.
  /// </summary>
  void SetGodMode(bool isGodModeEnabled, bool forceChange = false)
  {
    if ((godModeEnabled != isGodModeEnabled) || forceChange)
    {
      godModeEnabled = isGodModeEnabled;

      if (godModeEnabled)
      {
        EnableGodMode();
      }
      else
      {
        DisableGodMode();
      }
    }
  }

  void EnableGodMode()
  {
    if (OnGodModeEnabled != null)
      OnGodModeEnabled();
  }

  /// <summary>
  /// Plays the lose sound and raises the event every time it is called, even if god mode was
  /// already off, as at game start and piece removal.
  /// </summary>
  void DisableGodMode()
  {
    godModeEnabled = false;
    perfectChainCount = 0;

    // god mode disabled SE.
    KASoundManager.Play(KASoundEvent.Lose_GodMode,  null);

    if (OnGodModeDisabled != null)
      OnGodModeDisabled();
  }

  //
  // -- COIN MANAGEMENT         ------------------------------
  //
  public static void OnCoinBurn ()
  {
    // The burn sound plays even when there is no manager.
    if (Instance != null)
    {
      Instance.gameStats.CoinsBurnt++;
    }
    KASoundManager.Play(KASoundEvent.Coin_Burn, null);
  }

  public static void OnCoinDespawn()
  {
    if (Instance != null)
    {
      Instance.gameStats.CoinsLost++;
    }
  }

  public static void CollectCoin()
  {
    if (Instance != null)
      Instance.Internal_CollectCoin();
  }

  /// <summary>
  /// Each normal coin is worth one point through AddScore, with the multiplier applied. The label
  /// updates without animation.
  /// </summary>
  void Internal_CollectCoin()
  {
    coinsTotal++;
    gameStats.CoinsCollected = coinsTotal;

    AddScore(1);
    UpdateScoreLabel(true);

    KASoundManager.Play(KASoundEvent.Coin, null);
  }

  public static void CollectRushCoin()
  {
    if (Instance != null)
      Instance.Internal_CollectRushCoin();
  }

  /// <summary>
  /// Rush coins add no score here. RushToGame adds KACoinRushManager.RushCoinsCollected with the
  /// multiplier ignored when the rush ends.
  /// </summary>
  void Internal_CollectRushCoin()
  {
    coinsTotal++;
    gameStats.CoinsCollected = coinsTotal;
    gameStats.RushCoinsCollected++;

    KACoinRushSpawner.PlayCollectSound();
  }

  //
  // -- SCORE ------           ------------------------------
  //

  public void AddBounceScore(bool wasPerfect)
  {
    // Autoplay and tutorial bounces add no score and don't advance themes or rushes.
    if (IsAutoPlay || KATutorialManager.IsTutorialRunning) return;

    scoreManager.OnBounce(wasPerfect);

    // Crossing a multiple of progressionStep raises the theme and milestone events. For example,
    // 95 to 105 moves the index from 0 to 1.
    int currentThemeIndex = Mathf.FloorToInt(scoreManager.Score / progressionStep);
    if (oldThemeIndex < currentThemeIndex) // level up the game.
    {
      if (OnThemeChange != null) OnThemeChange();
      if (OnScoreMilestoneAchieved != null) OnScoreMilestoneAchieved();
    }

    oldThemeIndex = currentThemeIndex;

    // Reaching the rush score only arms the rush. It actually starts on the next shape change to a
    // non-fireball.
    if (scoreManager.Score >= KACoinRushManager.GetCoinRushTriggerScore(gameStats.Rushes) &&
        ! coinRushEventActive)
    {
      coinRushEventActive = true;
      OnShapeChanged += HandleOnShapeChangedCoinRush;
    }

    UpdateScoreLabel();
    previousScore = scoreManager.Score;
  }

  int oldThemeIndex = 0;
  bool coinRushEventActive = false;

  /// <summary>
  /// Disarms itself before starting the rush, so one rush starts per arming.
  /// </summary>
  void HandleOnShapeChangedCoinRush()
  {
    if (!Ball.CurrentShape.IsFireball)
    {
      OnShapeChanged -= HandleOnShapeChangedCoinRush;
      coinRushEventActive = false;

      TriggerCoinRush();
    }
  }

  /// <summary>
  /// Friend scores arrive asynchronously after authentication and are added to the score manager.
  /// Nothing happens if authentication fails.
  /// </summary>
  void LoadFriendScores()
  {
    DORVEZA.Social.Game.DORVEZASocialGame.AuthenticateAndLoadFriends(success =>
    {
      if (!success)
        return;

      DORVEZA.Social.Game.DORVEZASocialGame.GetFriendLeaderboardScores(
        LeaderboardId,
        userScores =>
      {
        foreach (DORVEZA.Social.Game.DORVEZAUserScore userScore in userScores)
          scoreManager.AddUserScore(userScore);

        Debug.Log("LoadFriendScores - " + userScores.Count + " friend score thresholds");
      });
    });
  }

  //
  // -- MOVING TARGET       -------------------------------------

  static void SetupMovingTargetCountdown()
  {
    if (Instance != null)
      Instance.Instance_SetupMovingTargetCountdown();
  }

  /// <summary>
  /// Picks a bounce count between movingTargetBounceMin and movingTargetBounceMax. With two or more
  /// shapes alive the lerp factor is raised by 1. For example, one shape and Random.value 0.4 gives
  /// 5 + 0.4 × 15 = 11, plus 10 per mask already used.
  /// </summary>
  void Instance_SetupMovingTargetCountdown()
  { // if less than X shapes and not already active
    if (!movingTargetCountdownActive && ball.AliveShapeCount < 4 && !KAMovingCollectable.MaskExists)
    {
      // Decision made by design May 11. 2015 to sometimes spawn 1 earlier in 2 shape-times. (Short Mask Bug)
      float randomNumber = Random.value;

      if (ball.AliveShapeCount >= 2)
        randomNumber += 1f;

      int bouncesUntilMaskSpawnMin = Mathf.RoundToInt(DORVEZAMath.Lerp(movingTargetBounceMin, movingTargetBounceMax, randomNumber));

      movingTargetCountdownActive = true;

      // Prevent mask before color wheel ready to use color. (It cause mask confuse the color.)
      bouncesUntilMaskSpawnMin += movingTargetBounceIncrement * movingTargetSummonCount;

      // A positive counter that is already lower is kept. For example, 6 beats a new 21, while the
      // parked 999 or 9999 is always replaced.
      if (movingTargetBounceCounter > 0 && movingTargetBounceCounter < bouncesUntilMaskSpawnMin)
        Debug.Log(string.Format("Moving target already coming, with fewer bounces. Current:{0} New:{1}", movingTargetBounceCounter, bouncesUntilMaskSpawnMin));
      else
      {
        Debug.Log(string.Format("Moving target now coming in fewer bounces. Current:{0} New:{1}", movingTargetBounceCounter, bouncesUntilMaskSpawnMin));
        movingTargetBounceCounter = bouncesUntilMaskSpawnMin;
      }
    }
  }

  /// <summary>
  /// Ends the countdown, then spawns a mask only if fewer than four shapes are alive and no mask
  /// exists.
  /// </summary>
  void SummonMovingTarget()
  {
    movingTargetCountdownActive = false; //by default

    if (ball.AliveShapeCount < 4 && !KAMovingCollectable.MaskExists)
    { //less than three and doesn't already exist
      __SummonMovingTarget();
    }
  }

  public static void SummonMask()
  {
    Debug.Log("SummonMask");
    if (Instance != null)
      Instance.__SummonMovingTarget();
  }

  /// <summary>
  /// Takes a mask from the shared pool at the position of movingTargetMask.
  /// </summary>
  void __SummonMovingTarget()
  {
    PrefabManager.maskPool.GetInstance(movingTargetMask.transform.position, Quaternion.identity);
  }

  public static void ResetMask(bool resetCount = false)
  {
    if (Instance != null)
      Instance.ResetMovingTarget(resetCount);
  }

  /// <summary>
  /// With resetCount, the counter is parked at 9999 so no mask is due until a new countdown sets
  /// it.
  /// </summary>
  void ResetMovingTarget(bool resetCount = false)
  {
    movingTargetCountdownActive = false;

    if (resetCount)
      movingTargetBounceCounter = 9999;
  }

  /// <summary>
  /// optionalScore lets callers show a value, such as 0 on reset, before or without reading the
  /// score manager.
  /// </summary>
  void UpdateScoreLabel(bool skipAnimation = false, int? optionalScore = null)
  {
    if (GameUI != null)
      GameUI.SetScore(optionalScore.HasValue? optionalScore.Value : scoreManager.Score, skipAnimation);
    else
      Debug.Log("NO Game UI");
  }

  /// <summary>
  /// Shows points gained since the last bounce, then closes that scoring round. Without a game UI
  /// the round is not closed.
  /// </summary>
  void UpdateScoreGainedLabel()
  {
    if (GameUI != null)
    {
      if (scoreManager.ScoreAddedSinceLastBounce > 0)
      {
        GameUI.SetScoreChanged(scoreManager.ScoreAddedSinceLastBounce);
      }
      scoreManager.EndScoreRound();
    }
  }

  //
  // -- COLLISION MANAGEMENT    ------------------------------
  //
  public void OnTriggerCollision (Collider collider)
  {
    // Only colliders that carry a CHShape are handled, by sending the shape back to its death
    // position.
    GameObject colliderObject = collider.gameObject;
    CHShape colliderShape = colliderObject.GetComponent<CHShape>();



    if (colliderShape != null)
    {
      colliderShape.ResetToDeathPosition();
    }
  }

  /// <summary>
  /// Records a death reason only when two or fewer shapes are alive. Lava, a fireball on the
  /// platform and a normal shape on the wrong platform map to separate reasons. The piece and shape
  /// of that type are always removed.
  /// </summary>
  public static void KillType(CHMatchType type, KADeathType deathType, int AliveShapeCount, bool IsFireball)
  {
    if (AliveShapeCount <= 2)
    {
      // Lava. Since we know the death condition here!
      if(deathType == KADeathType.HitLava)
      {
        KAStats.SessionEndAction = KANO.Analytics.DeathByLava;
      }
      // Remaining: Wrong Platform/Fail Fireball
      else if(deathType == KADeathType.HitPlatform && IsFireball)
      {
        KAStats.SessionEndAction = KANO.Analytics.DeathByFireball;
      }
      // Failed Normal Ball
      else if(deathType == KADeathType.HitPlatform && !IsFireball)
      {
        KAStats.SessionEndAction = KANO.Analytics.DeathByWrongPlatform;
      }
      else
      {
        KAStats.SessionEndAction = KANO.Analytics.DeathByUnknown;
      }
    }

    RemovePieces(type);
  }

  public static void RemovePieces(CHMatchType type)
  {
    RemovePieces((int)type);
  }

  public static void RemovePieces(int index)
  {
    if (Instance != null)
      Instance._RemovePieces(index);
  }

  /// <summary>
  /// Removes the platform piece and ball shape at the same index, then turns god mode off.
  /// </summary>
  void _RemovePieces(int index)
  {
    platform.RemovePiece(index);
    ball.RemoveShape(index);

    DisableGodMode();
  }

  public static void TriggerOnPlatformPieceLost()
  {
    if (OnPlatformPieceLost != null)
      OnPlatformPieceLost();
  }

  //
  // -- GAMEPLAY CALLBACKS
  //
  public static void ResetGame ()
  {
    if (Instance != null)
      Instance._ResetGame();
  }
  /// <summary>
  /// Resets camera, ball, platform, score, speed and god mode in place and destroys game-over
  /// facades, without reloading the scene.
  /// </summary>
  void _ResetGame ()
  {
    GameObject camera = Camera.main.gameObject;
    CHGameCamera gameCam = camera.GetComponent<CHGameCamera>();

    gameOverSegue = false;
    gameInputDisabled = false;
    gameCam.ResetPosition();
    gameCam.ResetRotation();

    ball.Reset();
    platform.Reset();
    scoreManager.Reset();

    UpdateScoreLabel();

    gameSpeed = 1.0f;
    // Forced so the disable side effects run even if god mode is already off.
    SetGodMode(false, true);

    RemoveGameOverFacades();

    gameState = KAGameState.Game;
  }

  void RemoveGameOverFacades ()
  {
    GameObject[] gameOverFacades = GameObject.FindGameObjectsWithTag("GameOverFacade");

    foreach (GameObject gameOverFacade in gameOverFacades)
    {
      Destroy(gameOverFacade);
    }
  }

  /// <summary>
  /// Resets only when the main camera carries a CHGameCamera, which _ResetGame also uses.
  /// </summary>
  public void OnReplayButtonPressed()
  {
    GameObject camera = Camera.main.gameObject;
    CHGameCamera gameCam = camera.GetComponent<CHGameCamera>();

    if (gameCam != null)
    {
      ResetGame();
    }
  }

  public void OnScoresButtonPressed()
  {
  }

  public void OnShareButtonPressed()
  {
  }

  public void OnGamePauseButtonPressed()
  {
    GamePaused();
  }

  public void OnPausePauseButtonPressed()
  {
    GameUnpaused();
  }

  /// <summary>
  /// Ignored during the resume countdown, the tutorial screen, the moon stage, the game-over segue
  /// or a time-flow update. Otherwise it toggles between starting the resume countdown and pausing.
  /// </summary>
  void OnPauseButtonPressed()
  {
    if (countdownActive)
      return;
    if (GLTUI.IsScreenVisible<KATutorialScreen>())
      return;
    if(KAGameStateManager.GameState == KAGameState.MoonReached)
      return;
    if(IsGameOverSegueRunning())
      return;
    if(DORVEZATimeFlow.IsTimeFlowUpdating)
      return;

    if(IsPaused())
    {
      // Set before the event, so further presses are ignored until GameResumeCountdown clears it.
      countdownActive = true;
      DORVEZAGameEventManager.TriggerGameUnpaused();
    }
    else
    {
      // Load Pause Screen, if we have no screen loaded.
      if (!GLTUI.IsScreenLoaded<KAPauseScreen>())
      {
        // The pause screen is loaded and shown only if not already loaded. The pause event is
        // raised in both cases.
        GLTUI.FetchScreen<KAPauseScreen>((screen) =>
        {
          screen.Show();
        });
      }

      DORVEZAGameEventManager.TriggerGamePaused();
    }
  }

  public static void TriggerGameRestart()
  { //Triggered from pause menu restart button
    if(Instance != null)
      Instance._RestartGame();
  }

  /// <summary>
  /// With lives left, the confirm modal is shown. Without lives, the ad for lives is offered
  /// instead.
  /// </summary>
  void OnRestartButtonPressed()
  {
    if (KALifeManager.HasLives)
      KARestartLivesModal.Present();
    else
      KAAdForLives.WatchAd();
  }

  /// <summary>
  /// Uses up a life, then ends the current session with a restart reason and marks the next session
  /// as a restart, before the restart event resets the game.
  /// </summary>
  void _RestartGame ()
  {
    if (KALifeManager.UseLife())
    {
      KAStats.SessionEndAction = DORVEZA.Analytics.GameSession.SessionEndRestart;

      // Close current session and open new session for Restart button pressed.
      EndGameSession();

      KAStats.SessionStartAction = DORVEZA.Analytics.GameSession.SessionStartRestart;

      TriggerPreGameQuit();

      KATutorialManager.OnGameQuit();

      DORVEZAGameEventManager.TriggerGameRestart();

      // close Pause screen
      GLTUI.LazySetVisible<KAPauseScreen>(false, immediate: true);
    }
    else
    {
      // Open ad modal
      KAAdForLives.WatchAd();
    }
  }

  void OnQuitButtonPressed()
  {
    KAQuitGameModal.Present();
  }

  /// <summary>
  /// Records the quit reason, ends the session if a manager exists, and clears tutorial state and
  /// coins.
  /// </summary>
  public static void OnGameQuit()
  {
    KAStats.SessionEndAction = DORVEZA.Analytics.GameSession.SessionEndQuit;

    if (Instance != null)
      Instance.EndGameSession();

    KATutorialManager.OnGameQuit();
    KACoinSpawner.RemoveCoins();
  }

  /// <summary>
  /// Clears coins, the streak and pooled prefabs and tells listeners the game is being left. The
  /// Menu state is set only after the main scene loads and the caller's callback has run.
  /// </summary>
  public static void LoadMainMenu (Callback onComplete = null)
  {
    KACoinSpawner.RemoveCoins();

    KASettings.DisplayNotificationSettingsModalOnGameComplete = false;  //Reset so that this doesn't pop up at inopptune times

    PerfectBounceCount = 0;
    PrefabManager.Repool();
    TriggerPreGameQuit();

    AsyncSceneLoader.Load("Main", onStart: 0f, onComplete: () =>
    {
      if (onComplete != null)
        onComplete();

      KAGameStateManager.SetGameState(KAGameState.Menu);
    });
  }

  /// <summary>
  /// Logs the quit event and ends the session before loading the menu. The pause screen is hidden
  /// after the load.
  /// </summary>
  public static void QuitToMainMenu (Callback optionalCallback = null)
  {
    DORVEZA.FBook.FBAnalytics.LogEvent(KANO.Event.GameQuit);
    OnGameQuit();
    Time.timeScale = 1f; // the pause stopped time; the menu runs on it

    LoadMainMenu(() =>
    {
      GLTUI.LazySetVisible<KAPauseScreen>(false, immediate: true);

      if (optionalCallback != null)
        optionalCallback();
    });
  }
  //
  // -- CHMatchType Helpers -----------------------------------
  //
  public static Color GetColor (CHMatchType type)
  {
    // Unknown types fall back to magenta.
    switch(type)
    {
      case CHMatchType.Red:
        return KAColor.Red;
      case CHMatchType.Yellow:
        return KAColor.Yellow;
      case CHMatchType.Green:
        return KAColor.Green;
      case CHMatchType.Blue:
        return KAColor.Blue;
      case CHMatchType.Fire:
        return KAColor.Orange;
    }

    return Color.magenta;
  }
  //
  // -- HELPER FUNCTIONS      ------------------------------
  //
  public static Color GetPlatformColor ()
  {
    if (Instance != null)
      return GetColor(Instance.platform.CurrentPlatformPiece.type);
    return Color.magenta;
  }

  /// <summary>
  /// Flips the override and sets the autoplay component's enabled flag to match it. IsAutoPlay
  /// checks the override, so it reads false while the override is on.
  /// </summary>
  public static void ToggleAutoPlayOverride()
  {
    AutoPlayOverride = !AutoPlayOverride;

    Instance.autoPlay.enabled = AutoPlayOverride;
  }

  //
  // Mask
  //
  public static void OnMaskSpawn()
  {
    // Counts mask spawns in the stats when a manager exists.
    if (Instance != null)
    {
      Instance.gameStats.MaskSpawnTotal++;
    }
  }

  public static void OnMaskCollected()
  {
    if (OnMaskCollect != null)
      OnMaskCollect();

    KAMaskManager.OnMaskEquipped();
  }

  /// <summary>
  /// Marks the mask as gone, parks the countdown at 999 and raises the summon count, so the next
  /// countdown is movingTargetBounceIncrement bounces longer.
  /// </summary>
  public static void OnMaskUseComplete()
  {
    if (OnMaskComplete != null)
      OnMaskComplete();

    KAMaskManager.OnMaskComplete();

    KAMovingCollectable.MaskExists = false;
    KAMovingCollectable.MaskCount++;

    Instance.movingTargetBounceCounter = 999;
    Instance.movingTargetSummonCount++;

    Debug.Log("OnMaskUseComplete, BounceCounter = 999");

    KAMovingCollectable.ReturnToPool();
  }

  /// <summary>
  /// Starts the rush transition with the ball's current shape.
  /// </summary>
  public static void TriggerCoinRush()
  {
    Instance.coinRushTransitionManager.TriggerTransitionToCoinRush(Ball.CurrentShape);
  }

  /// <summary>
  /// Ends a coin rush. Incrementing Rushes moves the next rush trigger score, and rush coins are
  /// added with the multiplier ignored. Input and the ball return only when the moon-to-game
  /// transition completes.
  /// </summary>
  static void RushToGame()
  {
    Instance.gameStats.Rushes++;

    Platform.gameObject.SetActive(true);
    Platform.RotatePieceToFront(Ball.CurrentShape.type);

    GLTUI.LazySetVisible<KAGameUIScreen>(true, immediate: true);
    GLTUI.LazySetVisible<KAGameUIOverlayScreen>(true, immediate: true);


    Instance.AddScore(KACoinRushManager.RushCoinsCollected, true);
    Instance.UpdateScoreLabel();

    Instance.moonToGameTransitionManager.TriggerTransition(() =>
    {
      Platform.SetInputDisabled(false);
      Ball.gameObject.SetActive(true);
    });
  }
}
