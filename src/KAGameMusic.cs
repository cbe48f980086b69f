/*
 * Keeps the main background track and the god mode track in step with game state, pause, mask and
 * god mode events, and with the background music setting. Setup subscribes to each event and
 * registers for data changes, and OnDestroy removes the same set. Play starts audio only when
 * soundCanPlay is set and AudioActive holds, so a mask collect blocks every resume path until the
 * mask completes. God mode music starts at the main track's time and fades in, so the two tracks
 * stay aligned.
 */
using UnityEngine;

public class KAGameMusic : PersistentInstance<KAGameMusic>, IGLTDataResponder
{

    public DORVEZAAudioSource mainBackgroundMusic;
    public DORVEZAAudioSource godModeMusic;
    private float godModeMusicFadeDuration = 1f;

    private bool soundCanPlay = true; // bad hack to prevent the background music playing on top of the mask countdown

    public KAGameState activeState = KAGameState.Game;


    /// <summary>
    /// True only when this object's activeState matches the current game state and the background
    /// music setting is on.
    /// </summary>
    bool AudioActive
    {
        get { return activeState == KAGameStateManager.GameState && KASettings.BackgroundMusic; }
    }

    protected override void Setup()
    {
        Debug.Log("Game Music Setup");
        KAGameStateManager.OnGameStateChange += HandleOnGameStateChange;
        DORVEZAGameEventManager.GamePaused += HandleGamePaused;
        DORVEZAGameEventManager.GameUnpauseCountdownComplete += HandleGameUnpauseCountdownComplete;
        CHGameManager.OnGodModeEnabled += HandleOnGodModeEnabled;
        CHGameManager.OnGodModeDisabled += HandleOnGodModeDisabled;
        CHGameManager.OnMaskCollect += HandleOnMaskCollect;
        CHGameManager.OnMaskComplete += HandleOnMaskComplete;
        DORVEZABasicData.RegisterDataResponder(this);
    }

    void OnDestroy()
    {
        KAGameStateManager.OnGameStateChange -= HandleOnGameStateChange;
        DORVEZAGameEventManager.GamePaused -= HandleGamePaused;
        DORVEZAGameEventManager.GameUnpauseCountdownComplete -= HandleGameUnpauseCountdownComplete;
        CHGameManager.OnGodModeEnabled -= HandleOnGodModeEnabled;
        CHGameManager.OnGodModeDisabled -= HandleOnGodModeDisabled;
        CHGameManager.OnMaskCollect -= HandleOnMaskCollect;
        CHGameManager.OnMaskComplete -= HandleOnMaskComplete;
        DORVEZABasicData.UnregisterDataResponder(this);
    }

    void Play()
    {
        if (!soundCanPlay) return;
        if (!AudioActive) return;

        mainBackgroundMusic.Play();

        // The god mode track restarts with the main track only while god mode is still on.
        // DORVEZAAudioSource.Play also cancels a fade left from an earlier fade call and resets
        // the volume to 1.
        if (CHGameManager.GodModeEnabled)
        {
            Debug.Log("Play God Music");
            godModeMusic.Play();
        }
    }


    void Pause()
    {
        mainBackgroundMusic.Pause();

        if (godModeMusic.IsPlaying)
        {
            Debug.Log("Pause God Music");
            godModeMusic.Pause();
        }
    }


    void Stop()
    {
        mainBackgroundMusic.Stop();
        godModeMusic.Stop();
    }

    void HandleOnGodModeEnabled()
    {
        if (KASettings.BackgroundMusic)
        {
            // Copying the playback position keeps the god mode track in sync with the main track
            // before it fades in over godModeMusicFadeDuration.
            godModeMusic.Time = mainBackgroundMusic.Time;
            godModeMusic.FadeIn(godModeMusicFadeDuration);
        }
    }

    void HandleOnGodModeDisabled()
    {
        godModeMusic.Stop();
    }

    void HandleOnMaskCollect()
    {
        Pause();
        soundCanPlay = false;
    }

    void HandleOnMaskComplete()
    {
        soundCanPlay = true;
        Play();
    }

    void HandleGameUnpauseCountdownComplete()
    {
        if (AudioActive)
            Play();
    }

    void HandleGamePaused()
    {
        Pause();
    }

    void HandleOnGameStateChange(KAGameState gameState)
    {
        if (AudioActive)
            Play();
        else
            Stop();
    }

    public string DataKey { get { return KANO.Setting.BackgroundMusic; } }

    /// <summary>
    /// A change to the background music setting goes through the state change path. Turning it off
    /// stops both tracks, and turning it on starts playback when Play's other conditions hold.
    /// </summary>
    public void OnDataChanged()
    {
        HandleOnGameStateChange(activeState);
    }

}
