/*
 * Moves the bouncing shape each frame. Its height follows the sine of a timer: the positive half
 * lifts it from minY to the bounce height and back, and when the sine turns negative the shape is
 * asked to Bounce. A successful bounce restarts the timer, while a failed one lets the shape sink
 * below minY along the negative half. The sideways target comes from smoothed device tilt, which
 * is dead-zoned, clamped to plus or minus xSize and eased toward, then scaled by the current sine,
 * so drift returns to zero at the ground. Setup must run before Update because it creates the tilt
 * smoother.
 */
using UnityEngine;

[RequireComponent (typeof (CHBounceShape))]
public class KABounceShapeInputController : MonoBehaviour, IBounceShapeControl {
	CHBounceShape _BounceShape;
	public CHBounceShape ball {
		get {
			if (_BounceShape == null) {
				_BounceShape = GetComponent<CHBounceShape>();
			}
			return _BounceShape;
		}
	}

	
	[Header("Vertical Movement")]
	public float minY = 0.5f;
	public float maxY = 8.5f;
	public float maxPerfectY = 10f;
	public float ballCycleSpeed = 2f;
	public float ballCycleSinModifier = 1f;
	public float ballTimeHeightModifier = 1f;
	public float ballTimer = 0f;
	public float ballYPosition;
	public float ballYPreviousPosition;
	public float ballYDelta;
	float previousBallYDelta;
	public bool perfectBounce;
	public bool disabled = false;
	bool didBounce = true;
	Vector3 ballPosition;

	/// <summary>
	/// HitLava flips this sign, so the timer runs backward and the arc replays in reverse until the
	/// next bounce resets it to 1.
	/// </summary>
	float timeDirection = 1f;

	float previousBallPositionModifier = 0f;
	float ballPositionModifier = 0f;
	 
	[Header("Horizontal Movement")]
	public Transform xMovementBounds;
	Vector3 xMovementBoundsPosition = Vector3.zero;
	public float xSmoothing = 5f;	
	public float xSize = 2.5f;
	public float xSensitivity = 1.5f;
	public float xDeadzone = 0.1f;
	float targetX = 0f;
	float currentX = 0f;

	DORVEZANumberSmoother accelXSmooth;

	public Transform XMovementBounds {
		get {
			return xMovementBounds;
		}
	}

	public bool AllowShapeUpdate {
		get {
			return true;
		}
	}

	public bool CustomCollision {
		get {
			return false;
		}
	}

	public bool PerfectBounce {
		get { 
			return perfectBounce; 
		}
		set {
			perfectBounce = value;
		}
	}

	public bool Disabled {
		get { 
			return disabled; 
		}
	}

	
	public Vector3 BallPosition {
		get { 
			return ballPosition; 
		}
		set {
		}
	}
	
	public bool DidBounce {
		get { 
			return didBounce; 
		}
	}
	
	public float BallBounceHeight {
		get { 
			// A perfect bounce, a fireball shape or a perfect before fireball all raise the peak
			// from maxY to maxPerfectY.
			return (perfectBounce || ball.CurrentShape.IsFireball || ball.PerfectBeforeFireball) ? maxPerfectY : maxY;
		}
		set {
		}
	}
	
	public float BounceProgress {
		get {
			// Example: at height 4.25 with a peak of 8.5 the progress is 0.5; heights below zero
			// clamp to 0.
			return Mathf.Clamp01(ballYPosition / BallBounceHeight);
		}
	}
	
	public bool CustomCollisionCheck() {
		// never used
		return false;
	}

	public Vector3 BallRestPosition { 
		get {
			Vector3 restPosition = ballPosition;
			restPosition.y = minY;
			return restPosition;
		}
	}

	public void Setup (CHBounceShape bounceShape) {
		accelXSmooth = new DORVEZANumberSmoother(10);
		_BounceShape = bounceShape;
		
		// Starts far below the play area until Reset or Enable sets the height.
		ballPosition = new Vector3(1.5f, -20f, -1.5f);
		// Overwrites the serialized value so that, with ballTimeHeightModifier at 1, one arc lasts
		// ballCycleSpeed timer units; at 2, the peak is at 1 and the shape lands at 2.
		ballCycleSinModifier = Mathf.PI / ballCycleSpeed;
	}

	public void Reset() {
		ballTimer = 0;
		ballYPreviousPosition = ballYPosition = minY;

		disabled = false;
		perfectBounce = false;
	}

	public float GetBallPositionModifier() {
		return GetBallPositionModifier(ballTimer);
	}

	public float GetBallPositionModifier(float time) {
		return Mathf.Sin(time * ballTimeHeightModifier * ballCycleSinModifier);
	}

	public float GetMovementDirection() {
		return Mathf.Sign(ballYPosition - ballYPreviousPosition);
	}

	void Update() {
		if (disabled) return;

		ballYPreviousPosition = ballYPosition;

		// Update timer
		ballTimer += Time.deltaTime * CHGameManager.GameSpeed() * timeDirection * (perfectBounce ? 0.9f : 1f);

		// Calculate new y position
		previousBallPositionModifier = ballPositionModifier; 
		ballPositionModifier = GetBallPositionModifier();
		
		
		// Calculate new x position

		if (!KAMaskManager.IsEquipped) {
			// While a mask is equipped no new tilt samples are added, so the smoothed value keeps
			// its last reading.
			accelXSmooth.AddValue(Input.acceleration.x);
		}

		// Example: a dead-zoned tilt of 0.4 gives 0.4 × 1.5 × 2.5 = 1.5, while 1.0 gives 3.75 and
		// is clamped to 2.5.
		targetX = Mathf.Clamp(DORVEZAMath.DeadzoneSmooth(accelXSmooth.SmoothedValue, xDeadzone) * xSensitivity * xSize, -xSize, xSize);
		currentX = DORVEZAEase.Twease(currentX, targetX, Mathf.Max(1f, xSmoothing));
			
		// A bounce is only attempted on the frame the sine first goes negative after an airborne
		// arc, because a failed attempt sets didBounce false.
		if ( didBounce && ballPositionModifier < 0 ) {
			if (ball.Bounce()) {
				// Zeroing the modifier puts this frame's height exactly at minY and restarts the
				// arc from the ground.
				ballPositionModifier = 0;
				timeDirection = 1f;
				ballTimer = 0;
				didBounce = true;
			}
			else {
				didBounce = false;
			}
		}
		else if (!didBounce && ballPositionModifier >= 0) {
			// After a missed bounce, the shape rises normally again once the sine returns to zero
			// or above.
			didBounce = true;
		}
		
		if (didBounce) {
			ballYPosition = Mathf.Lerp(minY, BallBounceHeight, ballPositionModifier);
		}
		else {
			// With the sine at -1 the height reaches -BallBounceHeight, so a missed bounce falls
			// as deep as the arc was high.
			ballYPosition = Mathf.Lerp(minY, -BallBounceHeight, -ballPositionModifier);
		}
		
		
		previousBallYDelta = ballYDelta;
		ballYDelta = ballYPosition - ballYPreviousPosition;
		
		ballPosition.y = ballYPosition;
		// While paused, neither the fall event nor the sideways offset is updated, but the height
		// keeps its new value.
		if (!CHGameManager.IsPaused()) {
			if (DORVEZAMath.DidTransitionDirection(previousBallYDelta, ballYDelta) == -1) {
				CHGameManager.TriggerShapeFallEvent();
			}
		
			SetXMovement(currentX);
		}
	}

	void SetXMovement(float x) {
		// X and z get the same value, so the drift runs diagonally in the bounds' local plane; for
		// example, a modifier of 0.5 and x of 2 give (1, 0, 1).
		xMovementBoundsPosition.x = xMovementBoundsPosition.z = (ballPositionModifier * x);
		xMovementBounds.localPosition = xMovementBoundsPosition;
	}

	/// <summary>
	/// Clears the timer, deltas and direction so the next Update begins a fresh arc from height
	/// zero with no sideways offset.
	/// </summary>
	public void Enable() {
		disabled = false;
		
		// reset
		ballYPosition = 0f;
		ballPosition.y = 0f;

		ballTimer = 0f;
		previousBallYDelta = ballYDelta = 0f;
		timeDirection = 1f;
		SetXMovement(0);
	}

	/// <summary>
	/// Update returns at once while disabled, so the height zero and centred bounds set here stay
	/// until Enable.
	/// </summary>
	public void Disable() {
		disabled = true;
		ballYPosition = 0f;
		ballPosition.y = 0f;
		SetXMovement(0);
	}
	
	public void HitLava() {
		timeDirection = timeDirection * -1f;
	}
	
	public bool DidTransitionY(float y) {
		// Checks whether this frame's movement from the previous height to the current one passed
		// y.
		return DORVEZAMath.DidTransition(ballYPosition, ballYPreviousPosition, y, false);
	}
}
