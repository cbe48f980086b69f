/*
 * Moves a CHBounceShape up and down along a sine curve. Update advances a timer and turns its sine
 * into a height between the platform and the current peak. When the sine turns negative, the
 * controller asks the ball to Bounce. If the bounce succeeds, the arc starts again; if it fails,
 * the ball follows the mirrored curve below the platform. Other code reads the resulting height
 * through BallPosition, BounceProgress and DidTransitionY.
 */
using UnityEngine;

[RequireComponent(typeof(CHBounceShape))]
public class KATutorialBounceController : MonoBehaviour, IBounceShapeControl {

    #region Inspector Variables

    public float platformCollideY = 0;
    public float offscreenY = 19;
    public float jumpPeakY = 13;
    #endregion

    CHBounceShape _ball;
    /// <summary>
    /// Looks up the component once and caches it; RequireComponent makes sure it exists.
    /// </summary>
    public CHBounceShape ball { get { if (!_ball) _ball = GetComponent<CHBounceShape>(); return _ball; } }

    public bool PerfectBounce { get; set; }
    public bool DidBounce { get; set; }

    bool disabled = false;
    public bool Disabled {
        get {
            return disabled;
        }
    }

    public bool AllowShapeUpdate { get; private set; }
    public bool CustomCollision { get { return true; } }
    public Transform XMovementBounds { get { return null; } }

    float currentTopY = 13f;
    private float ballCycleSpeed = 2f;
    float ballTimer = 0f;
    float ballCycleSinModifier = Mathf.PI / 2f;
    float ballTimeHeightModifier = 1f;
    float ballYPosition = 0;
    float ballYPreviousPosition = 0;
    float ballYDelta = 0;
    float previousBallPositionModifier = 0;
    float ballPositionModifier = 0;
    float timeDirection = 1;

    Vector3 ballPosition = new Vector3(1.5f, -20f, -1.5f);
    public Vector3 BallPosition {
        get {
            return ballPosition;
        }
    }

    public float BounceProgress {
        get {
            // Gives the height as a fraction of the current peak, clamped to 0..1. For example, a
            // height of 6.5 with a peak of 13 gives 0.5, and any height below the platform gives
            // 0.
            return Mathf.Clamp01(ballYPosition / currentTopY);
        }
    }

    public float GetBallPositionModifier() {
        return GetBallPositionModifier(ballTimer);
    }

    public float GetBallPositionModifier(float time) {
        return Mathf.Sin(time * ballCycleSinModifier);
    }
    public float GetMovementDirection() {
        return Mathf.Sign(ballYPosition - ballYPreviousPosition);
    }
    #region IBounceShapeControl methods

    public void Setup(CHBounceShape bounceShape) {
        // intentionally blank
    }
    public void HitLava() {
        // Reverses the timer so the ball retraces its arc; the next successful bounce, Fall,
        // Enable or Reset sets the direction back to 1.
        timeDirection *= -1;
    }
    #endregion

    void Awake() {
        // With ballCycleSpeed 2, the modifier is sin(t·π/2). It is 0 at t=0, reaches its peak of 1
        // at t=1, returns to 0 at t=2 and is negative after that.
        ballCycleSinModifier = Mathf.PI / ballCycleSpeed;
        Reset();
    }

    public void Reset() {
        ballYPosition = ballYPreviousPosition = offscreenY;
        timeDirection = 1;
        DidBounce = true;
    }

    void Update() {
        if (disabled) {
            return;
        }

        ballYPreviousPosition = ballYPosition;
        // Scales the timer by jumpPeakY/currentTopY. After FallFromTop, currentTopY is 19, so time
        // runs at 13/19 of the normal rate.
        ballTimer += Time.deltaTime * timeDirection * (jumpPeakY / currentTopY);

        previousBallPositionModifier = ballPositionModifier;
        ballPositionModifier = GetBallPositionModifier();

        // A negative sine means the ball has come down past the platform, and ball.Bounce decides
        // whether it is caught.
        if (DidBounce && ballPositionModifier < 0) {
            if (ball.Bounce()) {
                // On success, the arc restarts from the platform with the timer at 0.
                ballPositionModifier = 0f;
                timeDirection = 1;
                ballTimer = 0f;

                DidBounce = true;
            }
            else {
                // A failed bounce turns off further bounce checks.
                DidBounce = false;
            }
        }

        if (DidBounce) {
            ballYPosition = Mathf.Lerp(platformCollideY, currentTopY, ballPositionModifier);
        }
        else {
            // Mirrors the arc below the platform: a modifier of -0.5 with a peak of 13 puts the
            // ball at -6.5.
            ballYPosition = Mathf.Lerp(platformCollideY, -currentTopY, -ballPositionModifier);
        }

        ballYDelta = ballYPosition - ballYPreviousPosition;
        ballPosition.y = ballYPosition;
    }

    void OnBounce() {
        Debug.Log("OnBounce");
        ballPositionModifier = 0f;
        timeDirection = 1;
        ballTimer = 0f;
        // Unlike the bounce inside Update, this also puts the peak back to jumpPeakY.
        currentTopY = jumpPeakY;
        DidBounce = true;

    }

    public new void Enable() {
        disabled = false;
        ballYPosition = 0;
        ballPosition.y = 0;
        ballTimer = 0f;
        timeDirection = 1;
    }
    public new void Disable() {
        disabled = true;
        ballYPosition = 0;
        ballPosition.y = 0;
    }

    #region CHBounceShape Interface

    public void SetShape(CHMatchType type) {
        ball.SetShape(type);
    }
    public void SetShape(CHShape shape) {
        ball.SetShape(shape.type);
    }
    #endregion

    public bool DidTransitionY(float y) {
        return DORVEZAMath.DidTransition(ballYPosition, ballYPreviousPosition, y);
    }

    public bool CustomCollisionCheck() {
        // The collision result comes only from the game manager's shape-and-platform match.
        if (CHGameManager.DoShapeAndPlatformMatch()) {
            return true;
        }
        else {
            return false;
        }
    }

    public void FallFromTop(bool setPosition = false) {
        // offscreenY becomes both the height and the peak, so the later Lerp starts from there.
        SetBallY(offscreenY);
        Fall();
        if (setPosition) {
            ball.transform.localPosition = BallPosition;
        }
    }
    public void BounceNormally() {
        currentTopY = jumpPeakY;
    }

    #region Private Region

    void SetBallY(float y) {
        ballPosition.y = ballYPosition = currentTopY = y;
    }

    void Fall() {
        // At the default speed, a timer of 1 is the sine's peak, so the ball moves downward from
        // the top.
        ballTimer = 1;
        timeDirection = 1;
    }
    #endregion
}
