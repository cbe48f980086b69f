/*
 * Turns horizontal touch drags into rotation of a Platform around its vertical axis. Update polls
 * the first touch and routes it through InputCheck to OnInputDown, OnInputMove and OnInputUp, and
 * then UpdatePlatformAngle applies the result each frame. A slow drag sets the angle directly. A
 * release measures the last one-directional stroke from a 90-slot ring buffer of points and turns
 * it into spinPower. Pressing during a spin snaps to the angle Platform picks, and a quick
 * same-direction swipe can carry the remaining power into the next throw. Spin and bounce counts
 * are kept for callers.
 */
using UnityEngine;

[RequireComponent(typeof(Platform))]
public class PlatformWheelMomentumSpinThrow : MonoBehaviour
{

    public float			dragSensitivity = 2f;
    public float			dragPower = 100f;
    /// <summary>
    /// Ring buffer of recent input points. Static fields are initialized before instance fields, so
    /// inputPointCount is already 90 here even though it is declared below.
    /// </summary>
    KAInputPoint[]			inputPointArray					= new KAInputPoint[inputPointCount];
    KAInputPoint[]			endPoints						= new KAInputPoint[2];
    static readonly int     inputPointCount					= 90;
    /// <summary>
    /// While false, FormatGesturePower always takes the squared-power branch and never the linear
    /// quarter-turn branch.
    /// </summary>
    static bool				LowPowerSpinsEnabled			= false;
    public bool				snap							= true;
    public float			inputSensitivity				= 1.1f;
    public float			momentumMinPower				= .8f;
    public float			momentumMinFormattedPower		= .2f;
    public float			spinPerSecond					= 540;
    public float			snapWhenPowerBelow				= 90;
    public float			snapWhenCloseToPerfect			= 20;
    float					maximumSpinDegreesPerSecond		= 500f;
    float					maximumThrowSpinDegressPerSecond = 1000f;
    float					throwSpinSpeedDuration			= 1f;
    float					throwSpinSpeedTimer;
    /// <summary>
    /// Starts very large so the throw-cancel countdown in OnInputMove cannot reach zero before a
    /// momentum build sets it to throwSpinSpeedDuration.
    /// </summary>
    float					throwSpinStartTimer				= 100000000000f;
    float					throwSpinStartDuration			= 0.4f;
    public float			pointDirectionChangeDeadzone	= 0.1f;
    float					throwSpinReverseDirectionMultiplier = 8f;  // the penalty for moving in the opposite direction when waiting for the throw spin start.
    bool					throwSpinCancelEnabled			= false;
    int						throwSpinDirection				= 0;
    /// <summary>
    /// Screen position of the press that started a snap. OnInputMove measures the swipe distance
    /// against it.
    /// </summary>
    Vector2					snapToAngleStartPosition		= Vector2.zero;
    float					minSpinBuildPower				= 100f;
    float					momentumBuildDegradeDuration	= 0.45f;
    public float			quarterTurnPowerCap				= 2.4f;
    int     				previousMoveDirection;
    int     				currentMoveDirection;
    int						pointIndex;
    int 					activePointCount;
    bool					inputDown;
    bool					inputDownWhileSpinning;
    bool					isDragging;
    bool 					touchDown;
    bool 					mouseDown;
    int						lastSpinDirection				= 0;
    bool					shouldSnapToAngle				= false;
    float					inputDownAngle;
    float					inputDownAngleSpin;
    float 					lastX;
    float 					curX;
    float     				targetEndAngle;
    float     				targetEndPerfectAngle;
    KAInputPoint			inputDownPoint;
    KAInputPoint			inputUpPoint;
    KAInputPoint			inputLatestPoint;
    float					snapToAngle;
    float					snapToAngleSpeed;
    public float			snapToAngleMoveThreshold		= 25;
    public float			snapToAngleSpeedMin				= 45f;
    public float			snapToAngleSpeedMax				= 150f;
    float					snapToAngleStartAngle;
    float					snapToAngleStartTime;
    float					snapToAngleDuration;
    float					remainingSpinPower;
    bool					capturedRemainingSpin			= false;
    bool					isBuildingMomentumWithSpin		= false;
    float					inputDownX;
    float					inputLastX;
    float					inputDownTime;
    float					momentumBuildStartTime;
    int						spinCount						= 0;
    float					previousSpinAngleDelta;
    int						bounceCount						= 0;
    Quaternion				tiltAngle						= Quaternion.identity;
    float					spinStartPower;
    float					spinPower;
    float					powerDegrade					= 30;
    float					powerAmount						= 30;
    float					powerCounter;
    float					spinPowerCounter;
    float					startSpinPerSecond;
    float					lastWeakThrowTime				= -99;
    float					weakThrowAlertDuration			= 1;
    Vector3?				LockWorldPosition;
    Platform				platform;
    /// <summary>
    /// Cached on first read of DeviceSensitivity. Later changes to the screen or to dragSensitivity
    /// are not picked up.
    /// </summary>
    float?					deviceSensitivity;

    Platform Platform
    {
        get
        {
            if (platform == null)
            {
                platform = GetComponent<Platform>();
            }
            return platform;
        }
    }

    enum InputState
    {
        Down,
        Move,
        Up
    }

    /// <summary>
    /// Drag multiplier. The editor and devices reporting no DPI use dragSensitivity. Otherwise it
    /// is the square root of the screen width in inches times 1.6. For example, 1080 px at 432 dpi
    /// is 2.5 in, sqrt gives about 1.58, and the result is about 2.53.
    /// </summary>
    float DeviceSensitivity
    {
        get
        {
            if (deviceSensitivity == null)
            {
                float dpi = Screen.dpi;
                if (dpi <= 0f || Application.isEditor)
                {
                    if (!Application.isEditor)
                    {
                        Log(string.Format("!! Device doesn't have a DPI on Screen, defaulting to {0}x sensitivity !!", dragSensitivity));
                    }
                    deviceSensitivity = dragSensitivity;
                }
                else
                {
                    float width = Screen.width;
                    deviceSensitivity = Mathf.Sqrt(width / dpi) * 1.6f;
                    Log(string.Format("Device Sensitivity: {0} [ Screen Width: {1}, Screen DPI: {2} ]", deviceSensitivity, width, dpi));
                }
            }
            return deviceSensitivity.Value;
        }
    }
    float DragSensitivity
    {
        get
        {
            return DeviceSensitivity;
        }
    }

    bool IsInputDown
    {
        get
        {
            return touchDown || mouseDown;
        }
    }

    /// <summary>
    /// Speed cap for the free spin. Lerp clamps t, so the cap is 1000 deg/s at the moment a
    /// momentum throw starts and falls linearly to 500 over throwSpinSpeedDuration (1 s). It stays
    /// at 500 once that time has passed.
    /// </summary>
    float MaximumSpinDegreesPerSecond
    {
        get
        {
            float t = (Time.time - throwSpinSpeedTimer) / throwSpinSpeedDuration;
            return Mathf.Lerp(maximumThrowSpinDegressPerSecond, maximumSpinDegreesPerSecond, t);
        }
    }

    /// <summary>
    /// Goes from 1 at the press that locked a spin down to 0 after momentumBuildDegradeDuration. At
    /// 0.225 s it is 0.5, so a build swipe at that moment keeps half the spin.
    /// </summary>
    float MomentumBuildDegrade
    {
        get
        {
            return 1f - Mathf.Clamp01((Time.realtimeSinceStartup - momentumBuildStartTime) / momentumBuildDegradeDuration);
        }
    }

    public int SpinCount
    {
        get
        {
            return spinCount;
        }
    }
    public int BounceChainCount
    {
        get
        {
            return bounceCount;
        }
    }
    /// <summary>
    /// Returns 0 until a snap has been started. The value is not clamped and passes 1 when the snap
    /// is over, which UpdatePlatformAngle checks for.
    /// </summary>
    float SnapToAngleTimeProgress
    {
        get
        {
            if (snapToAngleStartTime == 0 || snapToAngleDuration == 0)
                return 0f;
            return (Time.realtimeSinceStartup - snapToAngleStartTime) / snapToAngleDuration;
        }
    }

    bool SpinPowerOverMinimum
    {
        get
        {
            return Mathf.Abs(spinPower) > minSpinBuildPower;
        }
    }

    float snapToAngleMoveThresholdSqr
    {
        get
        {
            return snapToAngleMoveThreshold * snapToAngleMoveThreshold;
        }
    }

    /// <summary>
    /// 1 when the platform is exactly on snapToAngle, 0 at 45 degrees away, and negative beyond
    /// that.
    /// </summary>
    float SnapToAngleProgress
    {
        get
        {
            return 1f - Mathf.Abs(Mathf.DeltaAngle(Platform.Angle, snapToAngle)) / 45f;
        }
    }

    float SpinProgress
    {
        get
        {
            if (spinStartPower == 0 || spinPower == 0)
                return 0f;
            return 1f - (spinPower / spinStartPower);
        }
    }

    int PointCount
    {
        get
        {
            return activePointCount;
        }
    }

    float PlatformAngle
    {
        get { return transform.localRotation.eulerAngles.y; }
        set { transform.localRotation = Quaternion.Euler(0f, value, 0f); }
    }

    bool IsSpinning
    {
        get
        {
            return Mathf.Abs(spinPower) > 5f;
        }
    }
    bool IsSlowingDown
    {
        get
        {
            return Mathf.Abs(spinPower) < MaximumSpinDegreesPerSecond;
        }
    }

    /// <summary>
    /// Zero while a snap is in progress, so the free-spin step cannot move the platform away from
    /// the snap target.
    /// </summary>
    float SpinPowerSnapless
    {
        get
        {
            if (shouldSnapToAngle)
            {
                return 0f;
            }
            return spinPower;
        }
    }


    /// <summary>
    /// Reads the first touch when one is held, otherwise the mouse, and Vector2.zero when neither
    /// is. Values are in screen pixels.
    /// </summary>
    Vector2 InputPosition
    {
        get
        {
            if (touchDown)
            {
                return Input.GetTouch(0).position;
            }
            if (mouseDown)
            {
                return Input.mousePosition;
            }
            return Vector2.zero;
        }
    }

    /// <summary>
    /// Subscribes to the static bounce events and fills every slot of the ring buffer once, so
    /// later writes only call Set on existing points.
    /// </summary>
    void Awake()
    {
        CHGameManager.OnShapeBounced += HandleOnShapeBounced;
        CHGameManager.OnShapeBounceMissed += ResetBounceCount;
        pointIndex = 0;
        while (pointIndex < inputPointCount)
        {
            inputPointArray[pointIndex] = new KAInputPoint();
            pointIndex++;
        }

        inputDownPoint = new KAInputPoint();
        inputUpPoint = new KAInputPoint();

        Reset();
    }

    /// <summary>
    /// Removes the handlers added in Awake, so the static events do not keep calling into a
    /// destroyed component.
    /// </summary>
    void OnDestroy()
    {
        CHGameManager.OnShapeBounced -= HandleOnShapeBounced;
        CHGameManager.OnShapeBounceMissed -= ResetBounceCount;
    }

    public void Reset()
    {
        SetSpinPower(0f);
        spinCount = 0;
        previousSpinAngleDelta = 0f;
        touchDown = false;
        mouseDown = false;
    }

    /// <summary>
    /// Counts bounces only in normal play. Autoplay, its override and a running tutorial add
    /// nothing.
    /// </summary>
    void HandleOnShapeBounced()
    {
        if (!CHGameManager.IsAutoPlay && 
            !CHGameManager.IsAutoPlayOverride && 
            !KATutorialManager.IsTutorialRunning)
        {
            bounceCount++;
        }
    }

    void ResetBounceCount()
    {
        bounceCount = 0;
    }

    /// <summary>
    /// Touch is polled only while the mouse flag is clear. powerCounter decays by powerDegrade per
    /// second while input is held. lastX is copied after InputCheck, so the next OnInputMove
    /// measures one frame of movement.
    /// </summary>
    void Update()
    {
        if (Platform.IsInputDisabled)
        {
            return;
        }
        if (!mouseDown)
        {
            InputCheck(ref touchDown, (Input.touchCount > 0));
        }
        if (IsInputDown)
        {
            SetPowerCounter(Mathf.Max(0f, powerCounter - powerDegrade * Time.deltaTime));
            lastX = curX;
        }
        UpdatePlatformAngle();
    }

    /// <summary>
    /// Three-way state machine on the held flag and the current test: a rising edge calls
    /// OnInputDown, a held state calls OnInputMove, and a falling edge calls OnInputUp. Both flags
    /// false does nothing.
    /// </summary>
    void InputCheck(ref bool inputVar, bool test)
    {
        if (!inputVar && test)
        {
            OnInputDown(ref inputVar);
        }
        else if (inputVar && test)
        {
            OnInputMove();
        }
        else if (inputVar && !test)
        {
            OnInputUp(ref inputVar);
        }
    }

    /// <summary>
    /// The free spin runs when nothing is held, or during a momentum build, and only if not
    /// dragging. Positive spinPower lowers Platform.Angle. A spin is counted when the signed
    /// DeltaAngle from inputDownAngleSpin flips sign with a change under 90 degrees. That happens
    /// when the platform passes the start angle (about 0), but not when it passes the opposite
    /// side, where the jump is near 360.
    /// </summary>
    void UpdatePlatformAngle()
    {
        if ((!IsInputDown || isBuildingMomentumWithSpin) && IsSpinning && !isDragging)
        {
            spinPower *= DORVEZAPerformance.Scale(0.3f);
            Platform.Angle -= Mathf.Clamp(SpinPowerSnapless, -MaximumSpinDegreesPerSecond, MaximumSpinDegreesPerSecond) * Time.deltaTime;
            float spinAngle = Mathf.DeltaAngle(inputDownAngleSpin, Platform.Angle);
            if (Mathf.Sign(previousSpinAngleDelta) == -Mathf.Sign(spinAngle) &&
                Mathf.Abs(previousSpinAngleDelta - spinAngle) < 90)
            {
                spinCount++;
            }
            previousSpinAngleDelta = spinAngle;
        }
        else if (shouldSnapToAngle && IsInputDown)
        {
            var snapTimeProgress = SnapToAngleTimeProgress;
            if (snapTimeProgress <= 1.0f)
            {
                Platform.Angle = DORVEZAMath.Lerp(snapToAngleStartAngle, snapToAngle, DORVEZAEase.BackOut(SnapToAngleTimeProgress));
            }
            else
            {
                Platform.Angle = snapToAngle;
            }
        }
        // Moves the pivot 30% of the way toward tiltAngle each frame, so the settle speed depends
        // on frame rate.
        Platform.playerPivot.localRotation = Quaternion.Lerp(Platform.playerPivot.localRotation, tiltAngle, 0.3f);
    }

    /// <summary>
    /// Only the count is reset. The old points stay in the array and are overwritten by later adds.
    /// </summary>
    void ClearInputPoints()
    {
        activePointCount = 0;
    }

    void LogData(string message)
    {
        string data = string.Format("{0}:: IsSpinning:{1}, isDragging:{6}, shouldSnapToAngle:{2}, isBuildingMomentumWithSpin:{3}, inputDownWhileSpinning:{4}\n{5}",
            message, IsSpinning, shouldSnapToAngle, isBuildingMomentumWithSpin, inputDownWhileSpinning, System.DateTime.Now, isDragging);
        Log(data);
    }

    /// <summary>
    /// Starts a press. If the platform is spinning, the spin is locked: the current power is kept
    /// in remainingSpinPower, and a snap target is set up for UpdatePlatformAngle to ease toward.
    /// Otherwise the current angle becomes the reference for counting spins. Either way the press
    /// origin and time are recorded, and the first point goes into the buffer.
    /// </summary>
    void OnInputDown(ref bool inputVar)
    {
        ClearInputPoints();
        inputVar = true;
        inputDownWhileSpinning = IsSpinning;
        throwSpinCancelEnabled = false;
        SetPowerCounter(0f);
        Debug.Log("Down___SpinPowerOverMinimum = " + SpinPowerOverMinimum);
        if (IsSpinning)
        {
            Log("Down - SpinLock");
            remainingSpinPower = spinPower;
            isDragging = false;
            Platform.OnSpinStop();
			// The target is wrapped to lie within 180 degrees of the current angle, so the snap
			// takes the short way round.
			float finalAngle = Platform.BestMatchAngleWithMomentum(spinPower);
            float platformAndFinalAngle = Mathf.Abs(finalAngle - Platform.Angle);
            if (platformAndFinalAngle > 180)
            {
                finalAngle += finalAngle > Platform.Angle ? -360 : 360;
            }
			float angleDelta = Mathf.DeltaAngle(Platform.Angle, finalAngle);
			shouldSnapToAngle = true;
			snapToAngleStartAngle = Platform.Angle;
			snapToAngleStartPosition = InputPosition;
			snapToAngle = finalAngle;

            // Snap speed goes from snapToAngleSpeedMax for tiny offsets to snapToAngleSpeedMin at
            // 45 degrees or more, using an ease-out curve. For 22.5 degrees, progress is 0.5, the
            // ease is 0.75, and the speed is 71.25 deg/s, giving a base duration of about 0.32 s.
            var progress = Mathf.Clamp01(Mathf.Abs(angleDelta) / 45f);
            var moreSharpEase = 1f - (1f - progress) * (1f - progress);
            this.snapToAngleSpeed = Mathf.Lerp(snapToAngleSpeedMax, snapToAngleSpeedMin, moreSharpEase);

			// The angle one degree further along the spin's travel. If that step brings the
			// platform closer to the target, the snap is shortened by 0.8. If it moves away, the
			// snap is lengthened by 1.2. If both distances are equal, the multiplier is 0 and the
			// 0.08 s floor applies.
			float previousAngle = Platform.Angle - Mathf.Sign(spinPower);
			float userAngleDelta = Mathf.DeltaAngle(previousAngle, finalAngle);

			float absAngleDelta = Mathf.Abs(angleDelta);
			float absUserAngleDelta = Mathf.Abs(userAngleDelta);
			
			float speedMultiplier = 1f;
			if (absAngleDelta > absUserAngleDelta)
			{
				speedMultiplier = 0.8f;
			}
			else if (absAngleDelta < absUserAngleDelta)
			{
				speedMultiplier = 1.2f;
			}
			else
			{
				speedMultiplier = 0f;
			}
			float duration = absAngleDelta / snapToAngleSpeed;
			snapToAngleDuration = Mathf.Max(0.08f, duration * speedMultiplier);
            snapToAngleStartTime = Time.realtimeSinceStartup;
            // Starts the MomentumBuildDegrade window, which decides how much spin a follow-up
            // swipe can keep.
            momentumBuildStartTime = Time.realtimeSinceStartup;

            Platform.OnPlatformLockIn();
			LockWorldPosition = inputDownPoint.WorldPosition;
		}
		else
		{
			LockWorldPosition = null;
            Log("Down - Idle");
			spinCount = 0;
			inputDownAngleSpin = Platform.Angle;
		}
        tiltAngle = GetPlayerPivotDipRotation();
        inputDown = true;
        inputVar = true;
        inputLastX = inputDownX = InputPosition.x;
        inputDownTime = Time.time;
        inputDownAngle = Platform.Angle;
        spinStartPower = 0f;
        AddInputPoint();
        // With one point just added, the index works out to slot 0. The same formula finds the
        // newest slot once the count has wrapped past 90.
        inputDownPoint.Copy(inputPointArray[(activePointCount - 1 + inputPointCount) % inputPointCount]);
        lastX = curX = inputLatestPoint.ViewportX;
    }

    /// <summary>
    /// Handles a held frame. It tracks the last non-zero horizontal direction and runs the
    /// throw-cancel countdown. It then either resolves a pending snap once the finger has moved
    /// snapToAngleMoveThreshold pixels, or drags the platform directly. While snapping or building
    /// momentum the platform is not dragged.
    /// </summary>
    void OnInputMove()
    {
        AddInputPoint();
        currentMoveDirection = DORVEZAMath.Sign(InputPosition.x - inputLastX, 10f);
        if (currentMoveDirection != 0)
        {
            previousMoveDirection = currentMoveDirection;
        }
        inputLastX = InputPosition.x;
        // When the last move direction differs from throwSpinDirection, the countdown goes through
        // ScaleIf with throwSpinReverseDirectionMultiplier. When it passes zero during a build,
        // the lock is dropped and dragging resumes from the current point.
        throwSpinStartTimer -= DORVEZAMath.ScaleIf(Time.deltaTime, !(previousMoveDirection == throwSpinDirection), throwSpinReverseDirectionMultiplier);
        if (throwSpinCancelEnabled && isBuildingMomentumWithSpin &&
            throwSpinStartTimer < 0)
        {
            throwSpinCancelEnabled = false;
            throwSpinStartTimer = Mathf.Infinity;
            CancelLockAndEnableDragging();
        }
        if (shouldSnapToAngle)
        {
            Vector2 delta = InputPosition - snapToAngleStartPosition;
            DrawLine(InputPosition, snapToAngleStartPosition, Color.white);
            DrawLine(snapToAngleStartPosition + new Vector2(-snapToAngleMoveThreshold, snapToAngleMoveThreshold), snapToAngleStartPosition + new Vector2(-snapToAngleMoveThreshold, -snapToAngleMoveThreshold), Color.magenta);
            DrawLine(snapToAngleStartPosition + new Vector2(snapToAngleMoveThreshold, snapToAngleMoveThreshold), snapToAngleStartPosition + new Vector2(snapToAngleMoveThreshold, -snapToAngleMoveThreshold), Color.magenta);
            // Compares squared pixel distance against the squared threshold. The magenta lines
            // drawn just above mark that threshold in the scene view.
            if (delta.sqrMagnitude >= snapToAngleMoveThresholdSqr)
			{
				// lastSpinDirection is the sign of the previous throw's press-to-release x
				// distance. Only a swipe the same way as that throw, made while spinning and
				// before the degrade window closes, can build momentum.
				bool sameSpinDirection = lastSpinDirection == Mathf.Sign(delta.x);
				if (sameSpinDirection && IsSpinning && MomentumBuildDegrade > Mathf.Epsilon)
				{
                    if (SpinPowerOverMinimum)
                    {
                        remainingSpinPower = spinPower;
                        // Keeps the fraction of spin that MomentumBuildDegrade still allows. The
                        // unscaled value stays in remainingSpinPower for OnInputUp to add to the
                        // next throw. This also resets the speed cap to 1000 and arms a one-second
                        // cancel countdown.
                        spinPower *= MomentumBuildDegrade;
                        this.throwSpinSpeedTimer = Time.time;
                        this.throwSpinDirection = (int)Mathf.Sign(spinPower);
                        this.throwSpinStartTimer = throwSpinSpeedDuration;
                        this.throwSpinCancelEnabled = true;
                        SetIsBuildingMomentumWithSpin(true);
                        this.LockWorldPosition = inputLatestPoint.WorldPosition;
                        Log("Move - Lock Throw");
                    }
                    else
                    {
                        Log("CANCEL SPIN BUILD, POWER TOO LOW! " + spinPower + ".... RESET TO DRAG!?");
                        CancelLock();
                    }
				}
				else
				{
                    Log("Move - Cancel lock, no momentum | build | MomentumBuildDegrade");
					CancelLock();
				}
				shouldSnapToAngle = false;
				ResetBounceCount();
			}
			else
			{
				// Below the threshold the drag origin follows the snapping angle, so a later drag
				// starts from where the snap left the platform.
				inputDownAngle = Platform.Angle;
				isDragging = false;
                SetIsBuildingMomentumWithSpin(false);
            }
        }
        if (!shouldSnapToAngle && !isBuildingMomentumWithSpin)
        {
            ResetBounceCount();
			// Moving left in the viewport raises the angle. A 0.1 viewport move at sensitivity 2
			// and dragPower 100 gives 20 degrees before RoundTo puts it on a 4.5-degree grid.
			float deltaX = inputDownPoint.ViewportX - inputLatestPoint.ViewportX;
			float multiplier = deltaX * DragSensitivity;
			float newAngle = inputDownAngle + (multiplier * dragPower);
			Platform.Angle = DORVEZAMath.RoundTo(newAngle, 4.5f);
            isDragging = true;
        }
        else
        {
            isDragging = false;
		}
        curX = inputLatestPoint.ViewportX;
        // Adds this frame's viewport x movement, scaled by powerAmount, to powerCounter.
        SetPowerCounter(powerCounter + Mathf.Abs(lastX - curX) * powerAmount);
	}

	/// <summary>
	/// Drops the built spin and moves the drag origin to the latest point and the current angle, so
	/// the platform does not jump when dragging takes over.
	/// </summary>
	void CancelLockAndEnableDragging()
	{
        spinPower = 0f;
        inputDownPoint.Copy(inputLatestPoint);
        inputDownAngle = Platform.Angle;
        shouldSnapToAngle = false;
        CancelLock();
    }
	/// <summary>
	/// Clears all lock and momentum-build state, and restarts the spin count.
	/// </summary>
	void CancelLock()
	{
		LockWorldPosition = null;
        remainingSpinPower = 0f;
        inputDownWhileSpinning = false;
        SetIsBuildingMomentumWithSpin(false);
		Log("Move - Lock Cancel");
		spinCount = 0;
        Log("SPINCOUNT = 0, CANCEL LOCK");
    }

    /// <summary>
    /// Ends a press. A press that locked a spin but did not build momentum just stops the spin.
    /// Otherwise the last stroke is measured and turned into spinPower, and any carried momentum is
    /// added. The end-angle fields and the direction used to match the next build swipe are also
    /// recorded.
    /// </summary>
    void OnInputUp(ref bool inputVar)
    {
        isDragging = false;
        inputUpPoint.Copy(inputPointArray[(activePointCount - 1 + inputPointCount) % inputPointCount]);
        tiltAngle = Quaternion.identity;
        inputDown = false;
        inputVar = false;
        if (inputDownWhileSpinning && !isBuildingMomentumWithSpin)
        {
            SetSpinPower(0f);
            shouldSnapToAngle = false;
            inputDownWhileSpinning = false;
            Log("Up - DownSpin+Up (NoThrow)");
            return;
        }
        if (shouldSnapToAngle)
        {
            Log("Up - Cancel [ShouldSnapToAngle]");
            return;
        }
		float time = GetSimpleTime();
		float distance = GetSimpleDistance();
		float sign = Mathf.Sign(distance);
		GetFinalGesture();
		float finalGestureDistance = GetDistanceBetweenPoints(endPoints[0], endPoints[1]);
		float finalGestureTime = GetTimeBetweenPoints(endPoints[0], endPoints[1]);
		// Power is the stroke's screen-width fraction per second. Zero time over zero distance
		// gives NaN, which the check below turns into 0. A non-zero distance over zero time gives
		// infinity, which FormatGesturePower clamps.
		float power = finalGestureDistance / finalGestureTime;
        bool weakGesture = false;
        float simplePower = FormatGesturePower(power, out weakGesture);
        float turns = simplePower * 90f;
		float resultantPower = powerCounter * sign;


		resultantPower = simplePower;
        
        bool weakInputthrow = false;
        bool weakManualThrow = false;
        // Optionally use manual throw if between min/max 
        float manualThrowDistance = (inputLastX - inputDownX) / Screen.width;
        float manualThrowTime = Time.time -  inputDownTime;
        float manualThrowPower = manualThrowDistance / manualThrowTime;
        float manualThrowPowerFormatted = FormatGesturePower(manualThrowPower, out weakManualThrow);
        if (weakGesture)
        {
            if (!weakManualThrow)
            {
                Log("Input Throw override");
                resultantPower = manualThrowPowerFormatted;
            }
            lastWeakThrowTime =  Time.realtimeSinceStartup;
            if (isBuildingMomentumWithSpin)
                Log("Weak throw during momentum build - SWAP TO DRAG!");

        }

        if (float.IsNaN(resultantPower))
        {
            Log("simplePower is NaN!!!");
            resultantPower = 0f;
        }
        // Each unit of formatted power gives 90 degrees per second. A gesture power of 2.0 becomes
        // 1.44, which gives 129.6 deg/s.
        SetSpinPower(resultantPower * 90f);
		spinStartPower = spinPower;
		// Re-bases the previous delta so spin counting does not record a sign flip on the first
		// frame of the new spin.
		previousSpinAngleDelta = Mathf.DeltaAngle(inputDownAngleSpin, Platform.Angle);

		// Carried momentum is added only if the new throw is faster than 10 deg/s, goes the same
		// way, and the kept power was at least minSpinBuildPower. For example, 300 kept plus a
		// 129.6 throw gives 429.6.
		if (isBuildingMomentumWithSpin && Mathf.Abs(spinPower) > 10f &&
			Mathf.Sign(remainingSpinPower) == Mathf.Sign(spinPower))
		{
            if (Mathf.Abs(remainingSpinPower) >= minSpinBuildPower)
                spinPower += remainingSpinPower;
            else
                Log("SPIN POWER REMAINING FELL THROUGH THE MIN REMAINING CHECK!");
        }

        // this is where the angle gets calculated against spin & final angle and where things get gwonky particularly when spin momentum builds
        float targetEndAngle =  (Platform.Angle + 720f - turns) % 360f;
        // With the angle at 30 and turns of 129.6, the end angle is 620.4 % 360, which is 260.4.
        // That value is then rounded to a multiple of 90. C# % keeps the sign, so turns above
        // angle+720 give a negative result.
        float targetEndPerfectAngle = DORVEZAMath.RoundTo(targetEndAngle, 90f);
        this.targetEndAngle = targetEndAngle;
        this.targetEndPerfectAngle = targetEndPerfectAngle;

        this.startSpinPerSecond = spinPerSecond * Mathf.Max(1f, Mathf.Abs(simplePower));
		lastSpinDirection = (int)sign;
        ClearInputPoints();
        SetIsBuildingMomentumWithSpin(false);
    }

    void SetSpinPower(float newSpinPower, string optionalDescription = "")
    {
        spinPower = newSpinPower;
    }

    void SetIsBuildingMomentumWithSpin(bool newValue, string optionalDescription = "")
    {
        isBuildingMomentumWithSpin = newValue;
    }

    void SetPowerCounter(float newValue, string optionalDescription = "")
    {
        powerCounter = newValue;
    }

    void AddInputPoint()
    {
        AddInputPoint(InputPosition);
    }

    /// <summary>
    /// activePointCount keeps growing past the buffer size. Taking it modulo 90 picks the slot, so
    /// the 91st point overwrites the first.
    /// </summary>
    void AddInputPoint(Vector2 screenPosition)
    {
        inputPointArray[activePointCount % inputPointCount].Set(screenPosition);
        inputLatestPoint = inputPointArray[activePointCount % inputPointCount];
        activePointCount++;
    }

    float GetSimpleTime()
    {
        return GetTimeBetweenPoints(inputDownPoint, inputUpPoint);
    }
    
    float GetTimeBetweenPoints(KAInputPoint point1, KAInputPoint point2)
    {
        return point2.time - point1.time;
    }

    float GetSimpleDistance()
    {
        return GetDistanceBetweenPoints(inputDownPoint, inputUpPoint);
    }

    /// <summary>
    /// Returns an x difference as a fraction of screen width, with a sign. For example, 540 px on a
    /// 1080 px screen gives 0.5.
    /// </summary>
    float GetDistanceBetweenPoints(KAInputPoint point1, KAInputPoint point2)
    {
        return (point2.position.x - point1.position.x) / Screen.width;
    }

    /// <summary>
    /// Takes 0.8 off the absolute power and squares the rest. The result is weak when the remainder
    /// is under 0.8 (absolute power under 1.6), or when the square is under 0.2 for non-zero input.
    /// In the branch always used here, the result is clamped to ±800. For example, -3 becomes
    /// -(2.2²), which is -4.84, and 0 becomes 0.
    /// </summary>
    float FormatGesturePower(float gesturePower, out bool weakThrow)
    {
        float powerWithMinThresholdOffset = Mathf.Max(0f, Mathf.Abs(gesturePower) - momentumMinPower);
        float sign = Mathf.Sign(gesturePower);
        float formattedPower = powerWithMinThresholdOffset * powerWithMinThresholdOffset;

        if (powerWithMinThresholdOffset < momentumMinPower ||
            (Mathf.Abs(formattedPower) < momentumMinFormattedPower &&
                Mathf.Abs(gesturePower) > 0f))
        {
            Log("Throw was too weak - Input: " + gesturePower);
            weakThrow = true;
        }
        else
        {
            weakThrow = false;
        }

        if (LowPowerSpinsEnabled && powerWithMinThresholdOffset <= quarterTurnPowerCap)
        {
            Log("Slow spin");
            return powerWithMinThresholdOffset * sign;
        }
        else
        {
            // changes max turns.....
            float maxTurns = 800;
            float clampedPower = Mathf.Clamp(formattedPower * sign, -maxTurns, maxTurns);

            // enforce min spin
            float minImpulse = Mathf.Max(0f, Mathf.Abs(clampedPower)) * sign;

            return minImpulse;
        }
    }

    /// <summary>
    /// Walks backward from the second-newest point, through at most the 90 stored points, until the
    /// horizontal direction reverses. Along the way it keeps the leftmost and rightmost points as
    /// the stroke's ends. Zero-x steps keep the previous direction, and the point where the walk
    /// stops still updates min and max. With two points or fewer, the press and release points are
    /// used.
    /// </summary>
    void GetFinalGesture()
	{
        if (PointCount > 2)
        {
            int initialMoveDirection = (int)Mathf.Sign(GetSimpleDistance());
            KAInputPoint minPoint = inputDownPoint;
            KAInputPoint maxPoint = inputUpPoint;
            KAInputPoint latestPoint = inputUpPoint;
            KAInputPoint testPoint;
            int startCheckIndex = activePointCount - 2;
            float lastPointMinChange = 0;
            int lastPointDirection = 0;
            bool directionHasChanged = false;
            int lastDecentPointIndex = activePointCount - 2;
            float minX = Mathf.Infinity;
            float maxX = Mathf.NegativeInfinity;

            float previousPointX = 0;
            // Minimum change in x position that is required between points to consider a direction change.
            float directionChangeMinimum = 0.05f;
            // Use the most recent valid point, as it could be the direct end of input, or close to it.
            latestPoint = inputPointArray[(activePointCount - 1 + inputPointCount) % inputPointCount];
            testPoint = inputPointArray[(lastDecentPointIndex + inputPointCount) % inputPointCount];

            // Initialize the previousPointX to latest, so the latest point isn't counted as a direction change
            // since its always inherently different from the latest point.
            previousPointX = latestPoint.ScreenX;
            int previousDirection = DORVEZAMath.Sign(latestPoint.ScreenX - testPoint.ScreenX, 0f);
            int currentDirection = 0;

            // Start at the second to last point, as the last/most recent is garunteed to be part of the gesture we want to cacluate power from.
            for (int i = lastDecentPointIndex; i >= 0 && i >= activePointCount - inputPointCount; i--)
            {
                // Read the current point.
                testPoint = inputPointArray[(i + inputPointCount) % inputPointCount];
                // Keep track of the lowest minX value to generate a perfect line between the two extremes to get dX
                // for speed. If you used x - 0, you would never reach "full speed"
                if (testPoint.ScreenX < minX)
                {
                    minPoint = testPoint;
                    minX = testPoint.ScreenX;
                }
                // Keep track of the highest maxX value to generate a perfect line between the two extremes to get dX
                // for speed. If you used 1 - x, you would never reach "full speed"
                if (testPoint.ScreenX > maxX)
                {
                    maxPoint = testPoint;
                    maxX = testPoint.ScreenX;
                }


                // Visual veryfy
                float index = (float)i / Mathf.Min(activePointCount, inputPointCount);
                Color color = new Color(index, index, index);

                // Get the direction for the latest known point position
                int newDirection = DORVEZAMath.Sign(previousPointX - testPoint.ScreenX, 0f);
                currentDirection = newDirection == 0 ? currentDirection : newDirection;
                if (DORVEZAMath.DirectionChanged(previousDirection, currentDirection))
                {
                    // If the directions changed from left to right or right to left, we're done!!
                    break;
                }
                
                // Didn't change, record the latest known x, and record the latest known direction
                // and carry on.
                previousPointX = testPoint.ScreenX;
                previousDirection = currentDirection;
            }
            DrawLine(new Vector2(minX * Screen.width, .5f * Screen.height), new Vector2(maxX * Screen.width, .5f * Screen.height), Color.green, 2f);

            latestPoint = inputUpPoint;
            // Time is measured from the min-x point to the max-x point. When the max point is
            // older, the time is negative, so the order of the two points gives the sign of the
            // power.
            endPoints[0] = minPoint;
            endPoints[1] = maxPoint;
		}
		else
		{
			endPoints[0] = inputDownPoint;
			endPoints[1] = inputUpPoint;
		}
		Debug.DrawLine(endPoints[0].WorldPosition, endPoints[1].WorldPosition, Color.cyan, 2f);
	}

	/// <summary>
	/// In play mode inside the editor, draws a red cube for each stored point, up to 90.
	/// </summary>
	void OnDrawGizmosSelected()
	{
		if (Application.isEditor && Application.isPlaying)
		{
			Vector3? lastPoint = null;
			pointIndex = 0;
			while (pointIndex < Mathf.Min(activePointCount, inputPointCount))
			{
				Gizmos.color = Color.red;
				Gizmos.DrawCube(inputPointArray[pointIndex].WorldPosition, Vector3.one * 0.15f);
				pointIndex++;
			}
		}
	}

	Quaternion GetPlayerPivotDipRotation()
	{
		return GetPlayerPivotDipRotation(Platform.Angle);
	}

	/// <summary>
	/// fwd is 1 at 135 degrees, 0 at 45 and 225, and -1 at 315. rgt does the same around 225. Each
	/// is scaled to at most 2 degrees of x and z tilt, so at 135 the result is Euler(2, 0, 0).
	/// </summary>
	Quaternion GetPlayerPivotDipRotation(float platformRotation, float factor = 1f)
	{
		float fwd = 1f - 2f * Mathf.Abs(Mathf.DeltaAngle(platformRotation, 135f) / 180f);
		float rgt = 1f - 2f * Mathf.Abs(Mathf.DeltaAngle(platformRotation, 225f) / 180f);
		var tiltFactor = 2f;
		var tiltRot = Quaternion.Euler(fwd * tiltFactor * factor, 0f, rgt * tiltFactor * factor);
		return tiltRot;
	}

	public void ResetSpinCounter()
	{
        Log("SET SPIN COUNTER = 0, ResetSpinCounter");
        this.spinCount = 0;
	}

	/// <summary>
	/// Clears the held flags and stops the spin. Any snap or momentum-build state is left as it is.
	/// </summary>
	public void ResetMomentum()
	{
		inputDown = false;
		touchDown = false;
		mouseDown = false;
		SetSpinPower(0f);
	}

	public void ResetPlatformInputDownAngle()
	{
		inputDownAngle = Platform.Angle;
	}

    public void ResetTricks()
    {
        this.spinCount = 0;
        this.bounceCount = 0;
        Log("SPINCOUNT = 0, ResetTricks");
    }

    static GUIStyle debugGUIStyle;
    static GUIStyle DebugGUIStyle
    {
        get
        {
            if (debugGUIStyle == null)
            {
                debugGUIStyle = new GUIStyle(GUI.skin.box);
                debugGUIStyle.fontSize = 20;
                debugGUIStyle.alignment = TextAnchor.MiddleCenter;
            }
            return debugGUIStyle;
        }
    }

    static GUIStyle alertGUIStyle;
    static GUIStyle AlertGUIStyle
    {
        get
        {
            if (alertGUIStyle == null)
            {
                alertGUIStyle = new GUIStyle(GUI.skin.box);
                alertGUIStyle.fontSize = 32;
                alertGUIStyle.alignment = TextAnchor.MiddleCenter;
            }
            return alertGUIStyle;
        }
    }
    
    static Rect? _FPSRect;
	/// <summary>
	/// Centered box 240 by 90 px at the top of the screen. It is built from the screen size on
	/// first use and not rebuilt afterwards.
	/// </summary>
	static Rect FPSRect
	{
		get
		{
			if (_FPSRect == null)
				_FPSRect = new Rect((Screen.width - 240f) * 0.5f, 0f, 240f, 90f);
			return _FPSRect.Value;
		}
	}
    static Rect? _AlertRect;
    /// <summary>
    /// Full-width strip 120 px tall at the bottom of the screen. Like FPSRect, it is cached from
    /// the size at first use.
    /// </summary>
    static Rect AlertRect
    {
        get
        {
            if (_AlertRect == null)
                _AlertRect = new Rect(0, Screen.height - 120, Screen.width, 120);

            return _AlertRect.Value;
        }
    }

    /// <summary>
    /// Takes two screen-space points 22 units in front of the main camera and draws a debug line
    /// between them in world space. It needs Camera.main to exist.
    /// </summary>
    void DrawLine(Vector2 v1, Vector2 v2, Color color, float duration = .001f)
    {
        Debug.DrawLine(Camera.main.ScreenToWorldPoint((Vector3)v1 + Vector3.forward * 22f), Camera.main.ScreenToWorldPoint((Vector3)v2 + Vector3.forward * 22f), color, duration);
    }

    /// <summary>
    /// Sends each message both to the Unity console and to DeviceLog.
    /// </summary>
    void Log(string s)
    {
        Debug.Log(s);
        DORVEZA.Dbg.DeviceLog.Log(s);
    }
}
