/*
 * Raises the ball toward endY as the player turns the platform half a turn from its angle at
 * assignment. The ball locks in when the turn reaches the target or starts moving away from it.
 * Locking brings the matching piece to the front, disables input and tweens the loader away. The
 * tween's OnComplete then notifies the tutorial and game manager, restores input and destroys the
 * object.
 */
using UnityEngine;

public class CHBallLoader : MonoBehaviour
{
    private IKATutorialResponder tutorialResponder;

    private CHPlatform platform;
    private CHShape ballShape;

    private float startAngle;
    private float targetAngle;
    
    private float AngleDifference
    {
        get
        {
            float platformAngle = platform.PlatformAngle();
            return Mathf.DeltaAngle(platformAngle, targetAngle);
        }
    }

    private float AngleProgress
    {
        get
        {
            // Maps the remaining angle to 0..1: 180° away gives 0 and on target gives 1. For
            // example, 90° left gives 0.5, which QuadIn turns into a Progress of 0.25.
            return Mathf.Clamp01(1f - Mathf.Abs(AngleDifference) / 180f);
        }
    }

    public float Progress
    {
        get
        {
            return DORVEZAEase.QuadIn(AngleProgress);
        }
    }

    private float startY;
    private float endY;

    Vector3 startPosition;
    Vector3 currentPosition;

    private bool lockedIn;
    private float angleCounter;

    private void Start()
    {
        startPosition = transform.position;
        currentPosition = transform.position;
        // Start puts the ball at startY, so SetMovementExtents must run before Start.
        currentPosition.y = startY;
        transform.position = currentPosition;

        ballShape = GetComponent<CHShape>();
    }

    public void SetTutorialResponder(IKATutorialResponder newTutorialResponder)
    {
        tutorialResponder = newTutorialResponder;
        if (tutorialResponder != null) {
            tutorialResponder.OnTutorialStart();
        }
    }

    public void SetPlatform(CHPlatform newPlatform)
    {
        platform = newPlatform;
        startAngle = platform.PlatformAngle();
        // The target is half a turn from the starting angle. DeltaAngle measures the shortest
        // signed gap to it, so either direction of rotation gets there.
        targetAngle = platform.PlatformAngle() + 180f;
    }

    public void SetMovementExtents(float newStartY, float newEndY)
    {
        startY = newStartY;
        endY = newEndY;
    }

    private void OnComplete()
    {
        if (tutorialResponder != null) {
            tutorialResponder.OnTutorialComplete();
        }
        CHGameManager.Ball.CollideEffect(false);
        platform.CurrentPlatformPiece.OnCollide();
        platform.SetInputDisabled(false);
        KASoundManager.Play(CHGameManager.Ball.CurrentShape.GetSound_JumpPerfect());
        CHGameManager.TriggerBallLoaderComplete();

        Destroy(this.gameObject);
    }

    private void Update()
    {
        if (!lockedIn) {
            currentPosition.y = Mathf.Lerp(startY, endY, Progress);
        }

        // Adds up the signed gap each frame. It is reset only while the platform sits exactly
        // opposite the target, that is, before the player has turned.
        if (!Mathf.Approximately(Mathf.Abs(AngleDifference), 180f)) {
            angleCounter += AngleDifference;
        } else {
            angleCounter = 0f;
        }

        // Moving away means the running total and the current gap have opposite signs, so the
        // target was passed, while the platform is still within 90° of it.
        bool goingAway = Mathf.Sign(angleCounter) == -Mathf.Sign(AngleDifference) && Mathf.Abs(AngleDifference) < 90f;
        if (!lockedIn && (Mathf.Approximately(0f, AngleDifference) || goingAway)) {
            if (tutorialResponder != null) {
                tutorialResponder.OnTutorialLockedIn();
            }
            lockedIn = true;
            currentPosition.y = endY;
            CHPlatformPiece matchingPlatformPiece = platform.GetPieceWithType(ballShape.type);
            platform.RotatePieceToFront(matchingPlatformPiece);
            matchingPlatformPiece.Flash();
            platform.SetInputDisabled(true);
            // Animate out ball loader
            iTween.MoveTo(gameObject, iTween.Hash("y", -.5f, "time", 1f, "oncomplete", "OnComplete", "easetype", "easeInBack"));
        }

        // After lock-in the tween moves the object, so the position is no longer written here.
        if (!lockedIn) {
            transform.position = currentPosition;
        }
    }
}
