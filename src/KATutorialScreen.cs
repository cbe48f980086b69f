/*
 * Drives the tutorial overlay: it shows itself when a tutorial starts, tells KATutorialManager
 * when it becomes visible or hidden, and forwards the skip and play buttons to that manager. In
 * Awake it subscribes to game state changes, which refresh the tutorial labels on entering the
 * Game state, and to game pauses, which clear the tutorial presence flag; OnDestroy removes both
 * subscriptions. Fade starts alpha animations on every visible element in fadeUIElements. Locking
 * in the tutorial fades those elements out and stops later rotate notifications from changing the
 * transition direction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class KATutorialScreen : DORVEZAScreen, IKATutorialResponder { 
	//UI
	public KATutorialUI tutorialUI;

	//Animations
	public delegate void KATutorialRewardEffectCallback();

	//Transitions
    public List<UIColorAnimation> fadeUIElements = new List<UIColorAnimation>();
    private float fadeDuration = 0.5f;
    private float fadeTo = 1f;
    private float fadeFrom = 0;
    private float fadeTimer = 0;
    private float FadeProgress { get { return fadeTimer / fadeDuration; } }
    
    /// <summary>
    /// Starts at -1 and is overwritten by OnPlatformAutoPlayRotate only while the tutorial is not
    /// locked in.
    /// </summary>
    private int transitionDirection = -1;
    private DORVEZATimer transitionTimer;

	private bool isLockedIn = false;


	//Styling
	private Color textColor;

    //Static
    private static bool isPresent = false;

    #region Overrides

    private void Awake() {
        KAGameStateManager.OnGameStateChange += HandleOnGameStateChange;
        DORVEZAGameEventManager.GamePaused += HandleGamePaused;

		tutorialUI.Setup(this);
    }
    
    protected override void OnShow() {
        KALocalizedScreenHelper.UpdateLocalizedLabels(this);

        KATutorialManager.TriggerOnTutorialScreenVisiblityChanged(true);
    }
    
    protected override void OnHide() {
        KATutorialManager.TriggerOnTutorialScreenVisiblityChanged(false);
    }

    #endregion

    #region Game State Changes

    void HandleOnGameStateChange(KAGameState gameState) {
        if (gameState == KAGameState.Game) {
			tutorialUI.UpdateLabels();
		}
    }

    #endregion

    void OnDestroy() {
        DORVEZAGameEventManager.GamePaused -= HandleGamePaused;
        KAGameStateManager.OnGameStateChange -= HandleOnGameStateChange;
    }

    #region Public Methods

    public void OnPlatformAutoPlayRotate(int direction) {
		if (isLockedIn) {
			return;
		}

        Color shapePostTransitionColor = CHGameManager.GetColor(CHGameManager.Ball.CurrentShape.type);
        Color platformPostTransitionColor = CHGameManager.GetPlatformColor();

        transitionDirection = direction;
    }

    #endregion

    #region Platform Events

    private void HandleGamePaused() {
        OnTutorialComplete();
    }

    #endregion

    #region Tutorial Messaging

    /// <summary>
    /// Recieves message that a tutorial has started
    /// </summary>
    public void OnTutorialStart() {
		tutorialUI.goLabel.SetAlpha(0);
        tutorialUI.HideRewardEffect();
        Show(true);
        isPresent = true;
		// Starting a tutorial clears the lock, so rotate notifications update the direction again.
		isLockedIn = false;
    }

    public void OnTutorialComplete() {
        if (isPresent) {
            isPresent = false;
        }
    }

	public void OnTutorialLockedIn() {
		isLockedIn = true;

		// Fades from alpha 1 down to 0 over the default duration, because the first argument is
		// the target.
		Fade(0f, 1f);
	}

    public void SetSwipeToTurnTextColor(Color newTextColor) {
        // Alpha is forced to 0 so the stored color starts fully transparent, e.g. opaque red
        // (1,0,0,1) is kept as (1,0,0,0).
        Color newTextColorWithoutAlpha = new Color(newTextColor.r, newTextColor.g, newTextColor.b, 0);
        textColor = newTextColorWithoutAlpha;
    }

    #endregion

    #region Transitions

    public void Fade(float to = 1f, float from = 0f, float? customDuration = null) {
        fadeFrom = from;
        fadeTo = to;
        fadeTimer = 0;

        float adjustedDuration = fadeDuration;

        if (customDuration != null) {
            adjustedDuration = (float)customDuration;
        }

        foreach (UIColorAnimation animation in fadeUIElements) {
			if (animation.IsVisible) {
                // The target alpha is scaled per element, e.g. a fade to 1 with alphaMultiplier
                // 0.6 takes that element to 0.6; elements that are not visible are skipped and
                // keep their current alpha.
                animation.Animate(adjustedDuration, to * animation.alphaMultiplier, from);
            }
        }
    }


    #endregion

    #region UI Events

    public void OnSkipPressed() {
        KATutorialManager.SkipTutorial();
    }

    public void OnPlayTutorialPressed() {
        KATutorialManager.StartTutorial();
    }

    #endregion

    #region Private Helpers

    void RunCallbackWithDelay(KATutorialRewardEffectCallback callback, float delay) {
        StartCoroutine(CallbackWithDelay(callback, delay));
    }

    IEnumerator CallbackWithDelay(KATutorialRewardEffectCallback callback, float delay) {
        yield return new WaitForSeconds(delay);
        callback();
    }

    #endregion

}
