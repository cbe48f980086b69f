/*
 * Drives the end-screen UI sequence: it slides the title and buttons in, reveals the score text
 * and hat unlock, then reveals a polaroid after a delay, and reverses the screen when play
 * resumes. TriggerTransition and TriggerTransitionToGame share one timer in transitionTimer, which
 * feeds curve-shaped progress into the GLTUIBasicAnimation fields. Coroutines schedule the score
 * and polaroid steps after that timer completes. The transitionPolaroid and cancelAnimation flags
 * are read when the polaroid delay ends, so a CancelAnimation call during the wait stops the
 * reveal. IsAnimating reports whether the timer or the score step is still running.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(KAEndScreenOverlay))]
public class KAEndScreenAnimationController : MonoBehaviour 
{
	//Fields
	private bool isPolaroidTransitioning;
	/// <summary>
	/// Set when a polaroid reveal is scheduled; TriggerPolaroid returns early unless this is still
	/// true when the delay ends.
	/// </summary>
	private bool transitionPolaroid = false;
	private bool isScoreAnimating;
	/// <summary>
	/// Set by CancelAnimation and cleared by each TriggerTransition. While it is set, the delayed
	/// polaroid reveal and the polaroid hide in TriggerTransitionToGame are both skipped.
	/// </summary>
	private bool cancelAnimation = false;
    [Header("Animation Controllers")]
    public KAHatUnlockAnimationController hatUnlockAnimationController;
    [Header("UI Animation")]
	public GLTUIBasicAnimation titleAnimation;
	public GLTUIBasicAnimation menuButtonAnimation;
	public GLTUIBasicAnimation playButtonAnimation;
	public GLTUIBasicAnimation scoreHeaderAnimation;
	public GLTUIBasicAnimation scoreContainerAnimation;
    [Header("")]
    public KAGameOverScoreText goldScoreText;
	public UIColorAnimation scoreHeader;
	public UIColorAnimation scoreContainer;

	private DORVEZATimer transitionTimer;

    private KAEndScreenOverlay _endScreenOverlay;
    public KAEndScreenOverlay endScreenOverlay {
        get {
            if (_endScreenOverlay == null) {
                _endScreenOverlay = GetComponent<KAEndScreenOverlay>();
            }
            return _endScreenOverlay;
        }
    }

    public bool IsAnimating {
        get {
            // True while the timer runs, and from the moment a delayed score step is scheduled
            // until the impact animation callback clears isScoreAnimating.
            return (transitionTimer != null && transitionTimer.IsRunning) || isScoreAnimating;
        }
    }

    /// <summary>
    /// Title and buttons are hidden and the score UI is reset for the first frame; Start turns the
    /// objects back on.
    /// </summary>
    void Awake() {
		titleAnimation.gameObject.SetActive(false);
		menuButtonAnimation.gameObject.SetActive(false);
		playButtonAnimation.gameObject.SetActive(false);

		OnScreenHide();
	}

	void Start() {
		titleAnimation.gameObject.SetActive(true);
		menuButtonAnimation.gameObject.SetActive(true);
		playButtonAnimation.gameObject.SetActive(true);
	}

	private void TriggerScoreText(float delay) {
		StartCoroutine(TriggerScoreTextWithDelay(delay));
	}

	private IEnumerator TriggerScoreTextWithDelay(float delay) {
		// The flag is raised before the wait so that IsAnimating already reports true during the
		// delay.
		isScoreAnimating = true;
		yield return new WaitForSeconds(delay);
		TriggerScoreText();
	}

	private void TriggerScoreText() {
        CHGameManager.Instance.background.Flash();

		FadeInScoreUI();

		goldScoreText.UpdateScoreText();
		isScoreAnimating = true;
		// The callback clears the flag and starts the hat reveal only after the impact animation
		// finishes, so the hat always follows the score.
		goldScoreText.TriggerImpactAnimation(() => {
			Debug.Log("Score impact animation complete");
			isScoreAnimating = false;
            hatUnlockAnimationController.TriggerReveal();
        });
	}

	private void FadeInScoreUI() {
		scoreHeader.Animate(1.0f, 1.0f, 0.0f, 0.5f, true);
		scoreContainer.Animate(1.0f, 1.0f, 0.0f, 0.5f, true);
	}

	private void FadeOutScoreUI() {
		scoreHeader.Animate(1.0f, 0.0f, 1.0f);
		scoreContainer.Animate(1.0f, 0.0f, 1.0f);
	}

	public void TriggerTransition(float duration, AnimationCurve curve) {
		isPolaroidTransitioning = true;
		cancelAnimation = false;

		// Starting from 0 makes the lerp run from hidden to shown, whatever a previous transition
		// left behind.
		SetMainUIAnimationProgress(0.0f);

		System.Action<DORVEZATimer> lerp = (t) => {
			SetMainUIAnimationProgress(curve.Evaluate(t.Progress));
		};

		// transitionTimer is passed by ref so that Reuse can store the running timer in the field
		// that IsAnimating and ReturnToGame read. On completion, the score step fires 0.7 s later
		// and the polaroid 2.05 s later, both counted from the end of the timer.
		DORVEZATimer.Reuse(ref transitionTimer, duration, (t) => {
			SetMainUIAnimationProgress(1.0f);
			TriggerScoreText(0.7f);
			TriggerPolaroid(2.05f);
		}, lerp);
	}

	public void TriggerTransitionToGame(float duration, AnimationCurve curve) {
		FadeOutScoreUI();
        hatUnlockAnimationController.TriggerHide();

        transitionPolaroid = true;

		goldScoreText.TriggerOffscreenAnimation(duration, curve);
		// The hide is skipped after CancelAnimation, because that method has already hidden the
		// polaroid.
		if(!cancelAnimation)
		{
			endScreenOverlay.polaroidAnimationController.TriggerHideAnimation();
		}
		
		SetMainUIAnimationProgress(0.0f);
		SetScoreUIAnimationProgress(0.0f);

		System.Action<DORVEZATimer> lerp = (t) => {
			// Inverts the curve: a curve value of 0.25 gives progress 0.75 for both UI groups.
			float progress = 1.0f - curve.Evaluate(t.Progress);

			SetMainUIAnimationProgress(progress);
			SetScoreUIAnimationProgress(progress);
		};

		// On completion the main UI is left at 0 and the score UI at 1, the same end state that
		// ReturnToGame sets.
		DORVEZATimer.Reuse(ref transitionTimer, duration, (t) => {
			SetMainUIAnimationProgress(0.0f);
			SetScoreUIAnimationProgress(1.0f);
		}, lerp);
	}

	public void OnScreenHide() {
		goldScoreText.SetTextEnabled(false);
		scoreHeader.SetVisible(false);
		scoreContainer.SetVisible(false);
	}

	public void ReturnToGame() {
		// Guards against a call made before any transition has created the timer.
		if (transitionTimer != null) {
			transitionTimer.Invalidate();
		}

		SetMainUIAnimationProgress(0.0f);
		SetScoreUIAnimationProgress(1.0f);
	}

	// Triggers automatically
	private void TriggerPolaroid()
    {
		// Checked when the delay ends, not when the reveal was scheduled, so a CancelAnimation
		// call during the 2.05 s wait prevents the reveal.
		if (!transitionPolaroid)
		{
			Debug.Log("CALLED BUT FALSE");
			return;
		}
		if (cancelAnimation)
		{
			Debug.Log("cancelAnimation!!!!");
			return;
		}
			
		Debug.Log("EndScreenAninCont - TriggerPolaroid");

        endScreenOverlay.polaroidAnimationController.gameObject.SetActive(true);
        isPolaroidTransitioning = false;

        KAShareImageSceneManager.Setup();

        endScreenOverlay.polaroidAnimationController.TriggerRevealAnimation();
	}

	private void TriggerPolaroid(float delay)
	{
		// Raised when the reveal is scheduled; CancelAnimation clears it to stop the pending
		// coroutine.
		transitionPolaroid = true;
		
		Debug.Log("Set transitionPolaroid to true");
		StartCoroutine(TriggerPolaroidWithDelay(delay));
	}

	private IEnumerator TriggerPolaroidWithDelay(float delay) {
        yield return new WaitForSeconds(delay);

		Debug.LogFormat("Trigger with delay - will call? {0} - DidCancel? {1}" , transitionPolaroid,cancelAnimation);
		TriggerPolaroid();
    }

    /// <summary>
    /// The main group is the title, menu and play buttons, and the score group is the header and
    /// container; every member of a group always gets the same progress.
    /// </summary>
    private void SetMainUIAnimationProgress(float progress) {
		titleAnimation.SetProgress(progress);
		menuButtonAnimation.SetProgress(progress);
		playButtonAnimation.SetProgress(progress);
	}

	private void SetScoreUIAnimationProgress(float progress) {
		scoreHeaderAnimation.SetProgress(progress);
		scoreContainerAnimation.SetProgress(progress);
	} 

	public void CancelAnimation() {
		Debug.Log ("CancelAnimation");

		cancelAnimation = true;
		transitionPolaroid = false;
		
		Debug.Log("Set transitionPolaroid to false");

		endScreenOverlay.polaroidAnimationController.polaroid.Reset();

		endScreenOverlay.polaroidAnimationController.TriggerHideAnimation();
    }
}
