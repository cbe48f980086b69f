/*
 * Animates a multiplier badge each time the game manager reports a multiplier change. The badge
 * turns fully opaque and spins half a turn with a back-out ease. It swaps its label partway
 * through the spin, then fades down to a dim alpha after a delay. A drop in the multiplier mirrors
 * the spin and skips the particle burst. The animation and fade timers are reused across changes,
 * and each new change cancels any pending or running fade, so a quick run of changes keeps the
 * badge bright. On pre-game quit the badge goes dim, unrotated, and shows the current
 * turbo-affected value.
 */
using UnityEngine;
using System.Collections;
using DORVEZA.UI;
using UnityEngine.UI;

public class KAMultiplierBadge : GLUIWidget
{
    public Text label;
    public ParticleSystem particleEffect;

    private DORVEZATimer animationTimer;
    private DORVEZATimer fadeTimer;

    private Transform _transform;

    /// <summary>
    /// The alpha the badge rests at after fading and after a pre-game quit.
    /// </summary>
    private float fadeDownAlpha = 0.2f;

    private int previousMultiplier = 1;
    private float previousTimerProgress = 0;
    private float easedProgress = 0;
    private float yRotation = 0;
    private bool flipRotation = false;
    private bool mirrorRotation = false;

    //===================================
    //private functions
    //===================================
    private void Awake()
    {
        _transform = transform;

        CHGameManager.OnMultiplierChange += HandleOnMultiplierChange;
        CHGameManager.OnPreGameQuit += HandleOnPreGameQuit;
    }

    private void HandleOnPreGameQuit()
    {
        if (fadeTimer != null)
        {
            fadeTimer.Invalidate();
        }
        SetAlpha(fadeDownAlpha);
        _transform.localRotation = Quaternion.identity;
        label.text = CHGameManager.ScoreMultiplierTurboAffected.ToString();
    }

    private void OnDestroy()
    {
        CHGameManager.OnMultiplierChange -= HandleOnMultiplierChange;
        CHGameManager.OnPreGameQuit -= HandleOnPreGameQuit;
    }

    //trigger animation
    private void HandleOnMultiplierChange()
    {
        if (fadeTimer != null)
        {
            fadeTimer.Invalidate();
        }
        // This stops the coroutine by its string name, which works because StartFadeTimer starts
        // it by the same name.
        StopCoroutine("FadeWithDelay");
        SetAlpha(1.0f);
        
        flipRotation = false;
        // This is compared before previousMultiplier is updated, so it is true only when the
        // multiplier went down.
        mirrorRotation = previousMultiplier > CHGameManager.ScoreMultiplier;
        previousMultiplier = CHGameManager.ScoreMultiplier;

        DORVEZATimer.Reuse(ref animationTimer, 0.6f,
        (timer)=>
        {
            // When the spin completes, the rotation snaps back to identity and the delayed fade is
            // scheduled.
            _transform.localRotation = Quaternion.identity;
            StartFadeTimer();
        },
        (timer) =>
        {
            easedProgress = DORVEZAEase.BackOut(timer.Progress);
            if (DORVEZAMath.DidTransition(previousTimerProgress, easedProgress, 0.5f, false))
            {
                flipRotation = true;
                label.text = CHGameManager.ScoreMultiplierTurboAffected.ToString();
            }

            if(flipRotation && !mirrorRotation && DORVEZAMath.DidTransition(previousTimerProgress, easedProgress, 0.8f, false))
            {
                particleEffect.Play();
            }

            // Example: after the flip, at eased progress 0.6, Y = 180 * 0.6 + 180 = 288 degrees,
            // or -288 when mirrored.
            yRotation = 180.0f * easedProgress + (flipRotation ? 180.0f : 0.0f);

            if (mirrorRotation)
            {
                yRotation *= -1.0f;
            }

            _transform.localRotation = Quaternion.Euler(0.0f, yRotation, 0.0f);

            previousTimerProgress = easedProgress;
        });
    }

    private void StartFadeTimer()
    {
        // The 0.8 second delay is passed as the coroutine argument and must match the name that
        // HandleOnMultiplierChange stops.
        StartCoroutine("FadeWithDelay", 0.8f);
    }

    private IEnumerator FadeWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        Fade();
    }

    private void Fade()
    {
        DORVEZATimer.Reuse(ref fadeTimer, 0.7f,
        (timer)=>
        {
            SetAlpha(fadeDownAlpha);
        },
        (timer) =>
        {
            // This fades from fully opaque to fadeDownAlpha over 0.7 seconds. The completion
            // callback then pins the final value.
            SetAlpha(Mathf.Lerp(1.0f, fadeDownAlpha, timer.Progress));
        });
    }
}
