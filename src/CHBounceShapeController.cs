/*
 * Drives the ball's vertical bounce cycle and its sideways tilt steering, and hands control to the
 * owning CHBounceShape at each landing. Setup must run first, because it stores the ball that
 * Update and BallBounceHeight read and derives the sine frequency from ballCycleSpeed. Each Update
 * advances a timer and maps its sine to a height above minY. When that sine turns negative while
 * the ball is bouncing, Update calls ball.Bounce; if it returns false, the ball sinks below minY
 * until HitLava reverses the timer.
 */
using UnityEngine;

[System.Serializable]
public class CHBounceShapeController
{
	public Transform xMovementBounds;
	public float ballTimer, ballYPosition, ballYPreviousPosition, ballYDelta;
	// The min and max heights the ball can bounce.
	public float minY = 0.5f, maxY = 8.5f, maxPerfectY = 10f;
	public float ballCycleSpeed = 2f, ballCycleSinModifier = 1f, ballTimeHeightModifier = 1f;
	public bool perfectBounce = false;
	public bool disabled;
	private float previousBallYDelta;
	private Vector3 ballPosition;
	private bool didBounce = true;
	private float timeDirection = 1f;
	private float previousBallPositionModifier, ballPositionModifier;
	private Vector3 xMovementBoundsPosition = Vector3.zero;
	private float targetX, currentX;
	private DORVEZANumberSmoother accelXSmooth = new DORVEZANumberSmoother(10, 0f);
	
	/// <summary>
	/// Gets the position of the ball.
	/// </summary>
	public Vector3 BallPosition
	{
		get { return ballPosition; }
		set { }
	}

	/// <summary>
	/// Gets if Ball has bounced.
	/// </summary>
	public bool DidBounce
	{
		get { return didBounce; }
	}

	/// <summary>
	/// Gets the ball's maxY based on if it's a perfect bounce and a fireball.
	/// </summary>
	public float BallBounceHeight
	{
		get
		{
			// Perfect bounces, fireballs and a perfect bounce just before a fireball use
			// maxPerfectY (10) instead of maxY (8.5). This needs Setup to have stored the ball.
			return (perfectBounce ||
			       ball.CurrentShape.IsFireball ||
			       ball.PerfectBeforeFireball) ? maxPerfectY : maxY;
		}
		set { }
	}

	/// <summary>
	/// Gets the progress to the actual max Y.
	/// </summary>
	/// <value>The bounce progress.</value>
	public float BounceProgress
	{
		get
		{
			// Height as a fraction of this bounce's peak. For example, 4.25 with a peak of 8.5
			// gives 0.5, and any height below zero while sinking clamps to 0.
			return Mathf.Clamp01(ballYPosition / BallBounceHeight);
		}
	}

	public float xSmoothing = 5f, xSize = 2.5f, xSensitivity = 1.5f, xDeadzone = 0.1f;
	
	private CHBounceShape ball;

	public void Setup(CHBounceShape bounceShape)
	{
		ball = bounceShape;
		ballPosition = new Vector3(1.5f, minY, -1.5f);
		// Makes the sine finish its positive half in ballCycleSpeed timer units. With speed 2 and
		// a height modifier of 1, the sine is 0 at timer 0, 1 at timer 1 and 0 again at timer 2.
		ballCycleSinModifier = Mathf.PI / ballCycleSpeed;
	}

	public void Reset()
	{
		ballTimer = 0f;
		ballYPreviousPosition = ballYPosition = minY;
		disabled = false;
		perfectBounce = false;
	}

	public float GetBallPositionModifier()
	{
		return GetBallPositionModifier(ballTimer);
	}

	public float GetBallPositionModifier(float time)
	{
		return Mathf.Sin(time * ballTimeHeightModifier * ballCycleSinModifier);
	}

	public float GetMovementDirection()
	{
		return Mathf.Sign(ballYPosition - ballYPreviousPosition);
	}

	public void Update(float deltaTime)
	{
		if (disabled)
			return;

		ballYPreviousPosition = ballYPosition;

		// Perfect bounces run the timer at 90% speed, and a timeDirection of -1 set by HitLava
		// runs it backwards.
		ballTimer += deltaTime * CHGameManager.GameSpeed() * timeDirection * ((perfectBounce) ? 0.9f : 1f);
		previousBallPositionModifier = ballPositionModifier;
		ballPositionModifier = GetBallPositionModifier();

		// Motion Input
		if (!KAMaskManager.IsEquipped)
		{
			// While a mask is equipped, the smoother gets no new samples, so the last smoothed
			// tilt keeps steering.
			accelXSmooth.AddValue(Input.acceleration.x);
		}

		// If DeadzoneSmooth returns 0.5, the target is 0.5 × 1.5 × 2.5 = 1.875, which is inside
		// ±2.5. A result of 1.0 gives 3.75, which clamps to 2.5.
		targetX = Mathf.Clamp(DORVEZAMath.DeadzoneSmooth(accelXSmooth.SmoothedValue, xDeadzone) * xSensitivity * xSize, -xSize, xSize);
		currentX = DORVEZAEase.Twease(currentX, targetX, Mathf.Max(1f, xSmoothing));

		// A negative sine after a rising arc marks a landing. If Bounce succeeds, the timer
		// restarts at zero so the next arc starts at minY; otherwise the ball keeps descending.
		if (didBounce && ballPositionModifier < 0f)
		{
			if (ball.Bounce())
			{
				ballPositionModifier = 0f;
				timeDirection = 1f;
				ballTimer = 0f;
				didBounce = true;
			}
			else
			{
				didBounce = false;
			}

		}
		else if (!didBounce && ballPositionModifier >= 0f)
		{
			didBounce = true;
		}

		if (didBounce)
		{
			ballYPosition = Mathf.Lerp(minY, BallBounceHeight, ballPositionModifier);
		}
		else
		{
			// While sinking, the negated sine maps minY down toward minus the peak. With a sine of
			// -0.5 and a peak of 8.5: 0.5 + (-9 × 0.5) = -4.
			ballYPosition = Mathf.Lerp(minY, -BallBounceHeight, -ballPositionModifier);
		}

		previousBallYDelta = ballYDelta;
		ballYDelta = ballYPosition - ballYPreviousPosition;
		ballPosition.y = ballYPosition;

		if (!CHGameManager.IsPaused())
		{
			// Skipped while paused, so neither the fall event nor the sideways offset changes
			// then.
			if (DORVEZAMath.DidTransitionDirection(previousBallYDelta, ballYDelta, 0f) == -1)
			{
				CHGameManager.TriggerShapeFallEvent();
			}

			// The sideways offset scales with the sine, so the ball is centred at each landing and
			// reaches currentX at the peak; x and z move together.
			xMovementBoundsPosition.x = xMovementBoundsPosition.z = ballPositionModifier * currentX;
			xMovementBounds.localPosition = xMovementBoundsPosition;
		}
	}
	
	public void Enable()
	{
		disabled = false;
		// Starts the ball at height 0, not minY.
		ballYPosition = 0f;
		ballPosition.y = 0f;
		ballTimer = 0f;
		previousBallYDelta = ballYDelta = 0f;
		timeDirection = 1f;
	}
	
	public void Disable()
	{
		disabled = true;
		// Parks the ball at height 0; Update then returns early until Enable or Reset clears the
		// flag.
		ballYPosition = 0f;
		ballPosition.y = 0f;
	}
	
	public void HitLava()
	{
		timeDirection = timeDirection * -1f;
	}
}
