/*
 * Coordinates the switch into and out of the game-over screen. TriggerTransitionToGameOver shows
 * the end-screen overlay and hides the in-game UI, platform and ball. It starts the volcano, score
 * UI and end-screen animations with one shared duration and curve, plays the eruption and launches
 * a dead copy of the ball's shape. ReturnToGame runs the reverse animations with returnDuration
 * and returnCurve and passes onComplete to the volcano animation. Screens are looked up through
 * GLTUI on every access, except the end-screen animation controller, which is cached after its
 * first lookup.
 */
using UnityEngine;
using System.Collections;

public class KAGameOverTransitionManager : MonoBehaviour 
{
	public KAGameVolcano volcano;

	public ParticleSystem eruptionEffect;
	public KAEruption eruption;

	public float disableDuration = 0.5f;
	public AnimationCurve disableCurve;

	public float returnDuration = 1.2f;
	public AnimationCurve returnCurve;

    public OmniEmitterPoint[] fireworkEmitterPoints;

    private KAEndScreenAnimationController _EndScreenAnimationController;

	private KAGameUIScreen GameUIScreen {
		get {
			return GLTUI.GetScreen<KAGameUIScreen>();
		}
	}

    private KAGameScoreUI GameScoreUI {
        get {
            return GameUIScreen.scoreUI;
        }
    }

    private KAEndScreenOverlay EndScreenOverlay {
		get {
			return GLTUI.GetScreen<KAEndScreenOverlay>();
		}
	}

    private KAEndScreenAnimationController EndScreenAnimationController {
        get {
            if (_EndScreenAnimationController == null) {
                _EndScreenAnimationController = EndScreenOverlay.endScreenAnimationController;
            }

            return _EndScreenAnimationController;
        }
    }

	public void TriggerTransitionToGameOver() {
		GLTUI.LazySetVisible<KAEndScreenOverlay>();
        GameUIScreen.SetInGameUIComponentsActive(false);
        
        CHGameManager.Platform.SetVisible(false);
        CHGameManager.Ball.SetVisible(false);

        volcano.TriggerDisableAnimation(disableDuration, disableCurve);
        GameScoreUI.TransitionToGameOver(disableDuration, disableCurve);
		EndScreenAnimationController.TriggerTransition(disableDuration, disableCurve);

        eruptionEffect.Play();

        LaunchDeadShape();

        if (KAStats.BeatHighscore) {
            // Fireworks start 2 s later; the highscore flag is read again when the delay ends.
            StartCoroutine(EnableFireworksWithDelay(2.0f));
        }
	}

	public void ReturnToGame(Callback onComplete) {
        GameScoreUI.ResetToGame();
		GameUIScreen.Hide(true);

		EndScreenAnimationController.TriggerTransitionToGame(returnDuration, returnCurve);
        volcano.TriggerReturnToGameAnimation(returnDuration, returnCurve, onComplete);

        SetFireworksEnabled(false);
	}

    private void LaunchDeadShape() {
        CHShape deadShapeLaunch = null;
        // CreateFacade returns the source object and, through the out parameter, its CHShape. Both
        // must be non-null before the copy is placed at the ball's rest position, shown with the
        // Dead emotion and handed to the eruption.
        GameObject deadShapeLaunchSource = CHGameManager.Ball.CurrentShape.CreateFacade (out deadShapeLaunch);

        if (deadShapeLaunchSource != null && deadShapeLaunch != null) {
            deadShapeLaunchSource.transform.position = CHGameManager.Ball.inputController.BallRestPosition;
            deadShapeLaunch.SetVisible(true);
            deadShapeLaunch.SetEmotion(CHMonsterEmotion.Dead, true);

            eruption.AddTransformToDeadShapeLaunch(deadShapeLaunchSource.transform);
        }
    }

    private IEnumerator EnableFireworksWithDelay(float delay) {
        yield return new WaitForSeconds(delay);

        SetFireworksEnabled(KAStats.BeatHighscore);
    }

    private void SetFireworksEnabled(bool isEnabled) {
        for (int i = 0; i < fireworkEmitterPoints.Length; i++) {
            fireworkEmitterPoints[i].enabled = isEnabled;
        }
    }
}
