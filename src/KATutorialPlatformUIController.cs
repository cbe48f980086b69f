/*
 * Drives the tutorial's platform hints: instruction label visibility and fades, a repeating tap
 * particle burst, a repeating swipe animation, the "faster" prompt and the tap tint. The tap and
 * swipe loops exclude each other, since starting one stops the other. Each loop runs as a
 * coroutine that polls a bool flag once per interval. Stopping clears the flag and stores an
 * optional callback, which the coroutine calls when it exits.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class KATutorialPlatformUIController : MonoBehaviour {

    public UIColorAnimation swipeInstructionLabel;
    public Animator swipeEffectAnimator;

    /// <summary>
    /// Polled by SwipeEffectLoop. Clearing it ends the loop after the current wait.
    /// </summary>
    bool swipeEffectLoop;

    public UIColorAnimation tapInstructionLabel;
    public ParticleSystem tapEffect;

    public float swipeRepeatInterval = 1.2f;
    public float tapRepeatInterval   = 1.0f;

    bool tapEffectLoop;

    public Animator   fasterInstructionAnimator;
    public Text       fasterInstructionLabel;

    /// <summary>
    /// Kept until the matching loop coroutine sees its flag cleared, then invoked once.
    /// </summary>
    Callback tapEffectCompleteCallback;
    Callback swipeEffectCompleteCallback;

    #region Visibility
    public void Show() {

        swipeInstructionLabel.SetVisible(true);
        tapInstructionLabel.SetVisible(true);
    }

    public void Hide() {

        swipeInstructionLabel.SetVisible(false);
        tapInstructionLabel.SetVisible(false);

        fasterInstructionLabel.enabled = false;
    }

    /// <summary>
    /// The default alpha of 0 fades both labels out.
    /// </summary>
    public void FadeInstructions(float duration, float toAlpha = 0.0f) {

        swipeInstructionLabel.Animate(duration, toAlpha, null, null, false);
        tapInstructionLabel.Animate(duration, toAlpha, null, null, false);
    }
    #endregion


    #region Tap
    public void TriggerTapEffect() {

        // Clear before Play restarts the burst instead of adding to live particles.
        tapEffect.Clear();
        tapEffect.Play();
    }

    public void StartTapEffectLoop() {

        // Stopping without a callback also drops any swipe callback stored earlier.
        StopSwipeEffectLoop();

        // Drops a callback left from an earlier stop so it does not fire for this new loop.
        tapEffectCompleteCallback = null;

        if (tapEffectLoop == false) {

            tapEffectLoop = true;
            StartCoroutine(TapEffectLoop());
        } else {

            Debug.Log("Tap effect already playing");
        }
    }

    public void StopTapEffectLoop(Callback onTapEffectCompleteCallback = null) {

        // Takes effect when the coroutine next wakes, up to tapRepeatInterval later, and the
        // callback fires then.
        tapEffectLoop = false;
        tapEffectCompleteCallback = onTapEffectCompleteCallback;
    }

    IEnumerator TapEffectLoop() {

        // Fires immediately and then every interval. With 1.0 s, bursts come at 0, 1, 2 s and so
        // on.
        while (tapEffectLoop == true) {

            TriggerTapEffect();
            yield return new WaitForSeconds(tapRepeatInterval);
        }

        if (tapEffectCompleteCallback != null) {

            tapEffectCompleteCallback();
            // Cleared after the call so it fires only once.
            tapEffectCompleteCallback = null;
        }
    }
    #endregion

    #region Swipe
    public void StartSwipeEffectLoop() {

        StopTapEffectLoop();

        swipeEffectCompleteCallback = null;

        if (swipeEffectLoop == false) {

            swipeEffectLoop = true;
            StartCoroutine(SwipeEffectLoop());
        } else {

            Debug.Log("Swipe effect already playing");
        }
    }

    public void StopSwipeEffectLoop(Callback onSwipeEffectCompleteCallback = null) {

        swipeEffectLoop = false;
        swipeEffectCompleteCallback = onSwipeEffectCompleteCallback;
    }

    IEnumerator SwipeEffectLoop() {

        while (swipeEffectLoop == true) {

            TriggerSwipeEffect();
            // The swipe effect repeats every swipeRepeatInterval (1.2 s by default) until the flag
            // is cleared.
            yield return new WaitForSeconds(swipeRepeatInterval);
        }

        if (swipeEffectCompleteCallback != null) {

            swipeEffectCompleteCallback();
            swipeEffectCompleteCallback = null;
        }
    }

    public void TriggerSwipeEffect() {

        swipeEffectAnimator.enabled = true;
        // Layer -1 with normalized time 0 restarts the SwipeVisual state from its start, even if
        // it is already playing.
        swipeEffectAnimator.Play("SwipeVisual", -1, 0);
    }

    public void TriggerFasterEffect() {

        // Hide disables this label again.
        fasterInstructionLabel.enabled = true;
        fasterInstructionAnimator.enabled = true;
        fasterInstructionAnimator.Play("SwipeFaster", -1, 0);
    }
    #endregion

    public void SetTapColor(Color tapColor) {

        tapInstructionLabel.SetColor(tapColor);

        // The label is tinted even when the particle system is missing.
        if (tapEffect == null) {

            Debug.LogError("tapEffect is missing");
            return;
        }

        // Particles take the tap colour at half alpha.
        tapEffect.startColor = DORVEZAColor.Set(tapColor, a: 0.5f);

        if (tapEffect.isPlaying == true) {

            // startColor only affects new particles. Clearing and re-simulating to the current
            // time rebuilds the live burst in the new colour, then Play resumes it.
            float time = tapEffect.time;

            tapEffect.Clear();
            tapEffect.Simulate(time, true, true);
            tapEffect.Play();
        }
    }
}
