using UnityEngine;

[RequireComponent(typeof(Platform))]
public class PlatformWheelMomentum : MonoBehaviour
{
    // Owner
    private Platform platform;
    private Platform Platform
    {
        get { if (platform == null) { platform = GetComponent<Platform>(); } return platform; }
    }

    public float dragSensitivity = 2.0f;    // The sensitivity of dragging as opposed to flicking
    public float dragPower = 100.0f;        // An extra factor applied to the end speed so drags can be faster than flicks
    public float inputSensitivity = 1.1f;   // How sensitive the platform is to input.
    public float topIgnoreHeight = 100f;    // How many pixels from the top we ignore clicks
    private float? deviceSensitivity;
    private float DeviceSensitivity
    {
        get
        {
            if (deviceSensitivity == null)
            {
                float dpi = Screen.dpi;
                if (dpi <= 0 || Application.isEditor)
                {
                    if (!Application.isEditor)
                    {
                        Debug.Log("!! Device doesn't have a DPI on Screen, defaulting to " + dragSensitivity + "x sensitivity !!");
                    }
                    deviceSensitivity = dragSensitivity;
                }
                else
                {
                    float width = Screen.width;
                    deviceSensitivity = Mathf.Sqrt(width / dpi) * 1.6f;
                    Debug.Log(string.Format("Device Sensitivity: {0} [ Screen Width: {1}, Screen DPI: {2} ]", deviceSensitivity, width, dpi));
                }
            }
            return deviceSensitivity.Value;
        }
    }

    private float DragSensitivity
    {
        get
        {
            return DeviceSensitivity;
        }
    }

    /// <summary>
    /// Value between 0 and 1
    /// </summary>
    public float momentumMinPower = 1.0f;
    /// <summary>
    /// Value between 0 and 1
    /// </summary>
    public float momentumMinFormattedPower = 0.2f;
    public float pointDirectionChangeDeadzone = 0.1f;
    public bool snap = true;
    public float spinPerSecond = 540f;                      // How fast the device spins per second
    public float snapWhenPowerBelow = 90f;                  // If the spin power is below this number we are going to snap to the closest snap point
    public float snapWhenCloseToPerfect = 20f;              // When closer than this degrees to the perfect we snap in anyway ignoring power
    public float maximumSpinDegreesPerSecond = 800f;
    private bool IsInputDown
    {
        get
        {
            return touchDown || mouseDown;
        }
    }
    private int pointIndex;
    private int activePointCount;
    private int PointCount
    {
        get
        {
            return activePointCount;
        }
    }
    private static readonly int inputPointCount = 20;
    private KAInputPoint[] inputPointArray = new KAInputPoint[inputPointCount];

    /// <summary>
    /// The earliest and latest sensible gesture points that we can use to calculate the momentum
    /// </summary>
    private KAInputPoint[] endPoints = new KAInputPoint[2];
    private KAInputPoint inputDownPoint;
    private KAInputPoint inputUpPoint;
    private KAInputPoint inputLatestPoint;

    // This is the key to adjust the position to look at the expected angle when the input
    // happens with low powers.
    private Vector2 snapToAngleStartPosition = Vector2.zero;

    private float spinStartPower;                          // Start power of the spin, this is useful to calculate the spin progress.
    private float spinPower;                               // Remaining power of the spin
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
    private float startSpinPerSecond;
    public float quarterTurnPowerCap = 2.4f;

    private bool inputDown;                                 // Is the input down?
    private bool touchDown;                                 // Is the touch down?
    private bool mouseDown;                                 // Is the mouse down?
    private bool inputDownWhileSpinning;                    // Was the input down when Platform is spinning?
    private Quaternion tiltAngle = Quaternion.identity;     // The tilt angle of the device when input down/move.

    private float inputDownAngle;                           // The rotation of the device when input down
    private float targetEndAngle;                           // The target rotation the device will end up spinning
    private float targetEndPerfectAngle;                    // The perfect target rotation the device will end up spinning
    private bool shouldSnapToAngle;                         // Should the platform snap to the current angle?
    private float snapToAngle;                              // Angle the platform should snap to.
    private float snapToAngleSpeed;                         // Speed the platfrom should move to reach the snap angle at.
    private float snapToAngleStartAngle;                    // Angle the platform should start moving from.
    private float snapToAngleStartTime;                     // Time the movement towards the snap angle should start at.
    private float snapToAngleDuration;                      // How long the movement from the angle to the snap angle should take.

    private int spinCount;                                  // How many times the platform spins
    private float previousSpinAngleDelta;                   // The angle difference between the angle start angle and the current angle in the previous frame.
    private int bounceCount;

    private Vector2 _InverseScreenSizeVector = new Vector2(); //cache this for less GC

    public float snapToAngleMoveThreshold = 25f;
    public float snapToAngleSpeedMin = 45f;
    public float snapToAngleSpeedMax = 150f;

    private Vector2 InputPositionViewport
    {
        get
        {
            return Vector2.Scale(InputPosition, InverseScreenSizeVector);
        }
    }

    private Vector2 InputPosition
    {
        get
        {
            if (touchDown)
            {
                return Input.GetTouch(0).position;
            }
            else if (mouseDown)
            {
                return Input.mousePosition;
            }
            return Vector2.zero;
        }
    }

    private Vector2 InverseScreenSizeVector
    {
        get
        {
            _InverseScreenSizeVector.Set(1f / Screen.width, 1f / Screen.height);
            return _InverseScreenSizeVector;
        }
    }

    private float SnapToAngleTimeProgress
    {
        get
        {
            if (snapToAngleStartTime == 0f || snapToAngleDuration == 0f)
            {
                return 0f;
            }
            return (Time.realtimeSinceStartup - snapToAngleStartTime) / snapToAngleDuration;
        }
    }

    private float snapToAngleMoveThresholdSqr
    {
        get
        {
            return snapToAngleMoveThreshold * snapToAngleMoveThreshold;
        }
    }

    /// <summary>
    /// Value between 0 and 1 to show how close we are to snapping to the angle.
    /// </summary>
    private float SnapToAngleProgress
    {
        get
        {
            return 1f - Mathf.Abs(Mathf.DeltaAngle(Platform.Angle, snapToAngle)) / 45f;
        }
    }

    /// <summary>
    /// Value between 0 and 1 to show how much the platform has spun based on start power and current power.
    /// </summary>
    private float SpinProgress
    {
        get
        {
            if (spinStartPower == 0f || spinPower == 0f)
            {
                return 0f;
            }
            return 1f - spinPower / spinStartPower;
        }
    }

    public float SpinSpeed
    {
        get
        {
            return spinPower;
        }
        set
        {
            spinPower = value;
        }
    }

    private float PlatformAngle
    {
        set
        {
            transform.localRotation = Quaternion.Euler(0.0f, value, 0.0f);
        }
        get
        {
            return transform.localRotation.eulerAngles.y;
        }
    }

    /// <summary>
    /// Device is spinning if its spinning power is above 1.
    /// </summary>
    private bool IsSpinning
    {
        get
        {
            return Mathf.Abs(spinPower) > 1f;
        }
    }

    /// <summary>
    /// Device is slowing down if the device was spinning and is not spinning that fast anymore (because of friction)
    /// </summary>
    private bool IsSlowingDown
    {
        get
        {
            return Mathf.Abs(spinPower) < maximumSpinDegreesPerSecond;
        }
    }

    public bool DegradeSpinPowerOverTime = true;

    private enum InputState : int
    {
        Down,
        Move,
        Up
    }

    void Awake()
    {
        CHGameManager.OnShapeBounced += HandleOnShapeBounced;
        CHGameManager.OnShapeBounceMissed += ResetBounceCount;
        DORVEZAGameEventManager.GamePaused += HandleGamePaused;

        pointIndex = 0;
        while (pointIndex < inputPointCount)
        {
            inputPointArray[pointIndex] = new KAInputPoint();
            ++pointIndex;
        }
        inputDownPoint = new KAInputPoint();
        inputUpPoint = new KAInputPoint();

        Reset();
    }

    private void OnDestroy()
    {
        CHGameManager.OnShapeBounced -= HandleOnShapeBounced;
        CHGameManager.OnShapeBounceMissed -= ResetBounceCount;
        DORVEZAGameEventManager.GamePaused -= HandleGamePaused;
    }

    public void Reset()
    {
        spinPower = 0;
        spinCount = 0;
        previousSpinAngleDelta = 0f;
        touchDown = false;
        mouseDown = false;
        DegradeSpinPowerOverTime = true;
    }

    private void HandleOnShapeBounced()
    {
        if (!CHGameManager.IsAutoPlay && !CHGameManager.IsAutoPlayOverride && !KATutorialManager.IsTutorialRunning)
        {
            bounceCount++;
        }
    }

    private void ResetBounceCount()
    {
        bounceCount = 0;
    }

    void HandleGamePaused()
    {
        Debug.LogFormat("Platform paused - {0}", IsInputDown);
        CancelInput();
    }

    void Update()
    {
        if (!Platform.IsInputDisabled && !mouseDown)
        {
            InputCheck(ref touchDown, (Input.touchCount > 0));
        }

        if (!Platform.IsInputDisabled || Platform.AlwaysUpdate)
            UpdatePlatformAngleFixed();
    }

    private void InputCheck(ref bool inputVar, bool test)
    {
        // If input down
        if (!inputVar && test)
        {
            OnInputDown(ref inputVar);
        }
        // If input moving
        else if (inputVar && test)
        {
            OnInputMove();
        }
        // else if input up
        else if (inputVar && !test)
        {
            OnInputUp(ref inputVar);
        }
    }

    void UpdatePlatformAngle()
    {
        // If the platform is spinning and not under control
        if (!IsInputDown && IsSpinning)
        {
            if (DegradeSpinPowerOverTime)
            {
                spinPower *= DORVEZAPerformance.Scale(0.3f);
            }
            Platform.Angle -= Mathf.Clamp(spinPower, -maximumSpinDegreesPerSecond, maximumSpinDegreesPerSecond) * Time.deltaTime;

            // We check the spin angle delta, as soon as its a bit larger than the previous one, we have a full spin.
            float angleDelta = Mathf.DeltaAngle(inputDownAngle, Platform.Angle);

            // We check the spin angle delta. But we need to check the Sign of the previous one and the current one since
            // they are relative to the start angle. If instead we check the MAGNITUDE (Abs) this will not work since it can be relative to other sign if
            // the platform spins the other way around, We reset the spin count once since we are going the other way around.
            if (Mathf.Sign(previousSpinAngleDelta) == -Mathf.Sign(angleDelta))
            {
                // If its once 90 Degree we do point around instead of spinning
                if (Mathf.Abs(previousSpinAngleDelta - angleDelta) < 90.0f)
                {
                    spinCount++;
                    CHGameManager.AddSpin();
                }
            }

            previousSpinAngleDelta = angleDelta;
        }
        // If the device stopOn input down means (touch start) we need to update the position to snap towards the position.
        else if (IsInputDown && shouldSnapToAngle)
        {
            spinPower = 0;
            var timeProgress = SnapToAngleTimeProgress;
            if (timeProgress <= 1f)
            {
                Platform.Angle = DORVEZAMath.Lerp(snapToAngleStartAngle, snapToAngle, DORVEZAEase.BackOut(SnapToAngleTimeProgress));
            }
            else
            {
                Platform.Angle = snapToAngle;
            }
        }

        // Angle tilt
        Platform.playerPivot.localRotation = Quaternion.Lerp(Platform.playerPivot.localRotation, tiltAngle, 0.3f);
    }

    void UpdatePlatformAngleFixed()
    {
        // If the platform is spinning and not under control
        if (!IsInputDown && IsSpinning)
        {
            if (DegradeSpinPowerOverTime)
            {
                spinPower *= 0.97f;
            }
            Platform.Angle -= Mathf.Clamp(spinPower, -maximumSpinDegreesPerSecond, maximumSpinDegreesPerSecond) * Time.deltaTime;

            // We check the spin angle delta, as soon as its a bit larger than the previous one, we have a full spin.
            float angleDelta = Mathf.DeltaAngle(inputDownAngle, Platform.Angle);

            // We check the spin angle delta. But we need to check the Sign of the previous one and the current one since
            // they are relative to the start angle. If instead we check the MAGNITUDE (Abs) this will not work since it can be relative to other sign if
            // the platform spins the other way around, We reset the spin count once since we are going the other way around.

            if (Mathf.Sign(previousSpinAngleDelta) == -Mathf.Sign(angleDelta))
            {
                // If its once 90 Degree we do point around instead of spinning
                if (Mathf.Abs(previousSpinAngleDelta - angleDelta) < 90.0f)
                {
                    spinCount++;
                    CHGameManager.AddSpin();
                }
            }

            previousSpinAngleDelta = angleDelta;
        }
        // If the device stopOn input down means (touch start) we need to update the position to snap towards the position.
        else if (IsInputDown && shouldSnapToAngle)
        {
            spinPower = 0;
            var timeProgress = SnapToAngleTimeProgress;
            if (timeProgress <= 1f)
            {
                Platform.Angle = DORVEZAMath.Lerp(snapToAngleStartAngle, snapToAngle, DORVEZAEase.BackOut(SnapToAngleTimeProgress));
            }
            else
            {
                Platform.Angle = snapToAngle;
            }
        }

        // Angle tilt
        Platform.playerPivot.localRotation = Quaternion.Lerp(Platform.playerPivot.localRotation, tiltAngle, 0.3f);
    }

    void ClearInputPoints()
    {
        activePointCount = 0;
    }

    void OnInputDown(ref bool inputVar)
    {
        ClearInputPoints();
        inputVar = true;
        if (Screen.height - topIgnoreHeight < InputPosition.y)
        {
            inputVar = false;
            return;
        }
        inputDownWhileSpinning = IsSpinning;
        if (IsSpinning)
        {
            Platform.OnSpinStop();

            // what is the best angle let it has, we have the lerp angle, the platform angle, the current snap angle and the snapping angle.
            var angleBestMatch = Platform.BestMatchAngleWithMomentum(spinPower);

            var angleBestMatchAbs = Mathf.Abs(angleBestMatch - Platform.Angle);
            if (angleBestMatchAbs > 180)
            {
                angleBestMatch += angleBestMatch > Platform.Angle ? -360 : 360;
            }

            var snapToAngleDelta = Mathf.DeltaAngle(Platform.Angle, angleBestMatch);
            shouldSnapToAngle = true;
            snapToAngleStartAngle = Platform.Angle;
            snapToAngleStartPosition = InputPosition;

            // we have the angle, we need to move towards the angle in a time to reach the angle in .. 
            snapToAngle = angleBestMatch;
            var snapToAngleRemapped = Mathf.Clamp01(Mathf.Abs(snapToAngleDelta) / 45);
            var snapToAngleRemappedEased = 1 - (1 - snapToAngleRemapped) * (1 - snapToAngleRemapped); //out quad remap
            snapToAngleSpeed = Mathf.Lerp(snapToAngleSpeedMax, snapToAngleSpeedMin, snapToAngleRemappedEased);

            var snapSingleOriginalAngle = Platform.Angle - Mathf.Sign(spinPower);
            var snapSingleAngleDelta = Mathf.DeltaAngle(snapSingleOriginalAngle, angleBestMatch);
            var snapRotationDiff = Mathf.Abs(snapToAngleDelta);
            var snapSingleRotationDiff = Mathf.Abs(snapSingleAngleDelta);
            var angleEaseFactor = 1f;
            if (snapRotationDiff > snapSingleRotationDiff)
            {
                angleEaseFactor = 0.8f;
            }
            else if (snapRotationDiff < snapSingleRotationDiff)
            {
                angleEaseFactor = 1.2f;
            }
            else
            {
                angleEaseFactor = 0;
            }

            var snapDurationPotential = snapRotationDiff / snapToAngleSpeed;
            snapToAngleDuration = Mathf.Max(0.08F, snapDurationPotential * angleEaseFactor);

            snapToAngleStartTime = Time.realtimeSinceStartup;

            Platform.OnPlatformLockIn();
        }
        else
        {
            spinCount = 0;
        }

        // Update rotation
        tiltAngle = GetPlayerPivotDipRotation();

        // Touch Down
        inputDown = true;
        inputVar = true;
        inputDownAngle = Platform.Angle;
        spinPower = 0;
        spinStartPower = 0;
        AddInputDownPoint();
    }

    void OnInputMove()
    {
        AddInputPoint();
        if (shouldSnapToAngle)
        {
            // wait until we have moved our finger at least a bit since we have pressed it down with low momentum
            var deltaVector = InputPosition - snapToAngleStartPosition;
            if (deltaVector.sqrMagnitude >= snapToAngleMoveThresholdSqr)
            {
                shouldSnapToAngle = false;
                spinCount = 0;
                ResetBounceCount();
                inputDownWhileSpinning = false;
            }
            else
            {
                inputDownAngle = Platform.Angle;
                if (SnapToAngleTimeProgress > 0.3f)
                {
                    ClearInputPoints();
                    AddInputDownPoint();
                }
                inputDownWhileSpinning = false;
            }
        }

        if (!shouldSnapToAngle)
        {
            ResetBounceCount();

            float distance = (inputDownPoint.ViewportX - inputLatestPoint.ViewportX);
            float deltaAngle = (distance) * DragSensitivity;
            float targetAngle = inputDownAngle + deltaAngle * dragPower;
            Platform.Angle = DORVEZAMath.RoundTo(targetAngle, 4.5f);
        }
    }

    void OnInputUp(ref bool inputVar)
    {
        inputUpPoint.Copy(inputPointArray[(activePointCount - 1 + inputPointCount) % inputPointCount]);

        // Restore tilt
        tiltAngle = Quaternion.identity;

        // Touch Up
        inputDown = false;
        inputVar = false;

        if (inputDownWhileSpinning)
        {
            spinPower = 0f;
            shouldSnapToAngle = false;
            inputDownWhileSpinning = false;
        }
        else if (!shouldSnapToAngle)
        {
            float simpleTime = GetSimpleTime();
            float simpleDistance = GetSimpleDistance();

            GetFinalGesture();

            float finalGestureDistance = GetDistanceBetweenPoints(endPoints[0], endPoints[1]);
            float finalGestureTime = GetTimeBetweenPoints(endPoints[0], endPoints[1]);

            float velocity = finalGestureTime == 0f ? 0f : finalGestureDistance / finalGestureTime;
            float gesturePower = FormatGesturePower(velocity);

            float newSpinPower = gesturePower * 90f;
            spinStartPower = spinPower = newSpinPower;
            previousSpinAngleDelta = Mathf.DeltaAngle(inputDownAngle, Platform.Angle);

            float previousWindingTarget = (Platform.Angle + 720f - newSpinPower) % 360f;
            float previousWindingTargetPerfect = DORVEZAMath.RoundTo(previousWindingTarget, 90f);

            targetEndAngle = previousWindingTarget;
            targetEndPerfectAngle = previousWindingTargetPerfect;

            startSpinPerSecond = spinPerSecond * Mathf.Max(1, Mathf.Abs(gesturePower));

            // Reset input points
            ClearInputPoints();

            if (IsSpinning)
            {
                Platform.OnSpinStart();
            }

            Platform.OnInputUp();
        }
    }

    void CancelInput()
    {
        inputDown = false;
        mouseDown = touchDown = false;
        ClearInputPoints();
    }

    void AddInputPoint()
    {
        AddInputPoint(InputPosition);
    }

    void AddInputDownPoint()
    {
        AddInputPoint();
        inputDownPoint.Copy(inputPointArray[(activePointCount - 1 + inputPointCount) % inputPointCount]);
    }

    void AddInputPoint(Vector2 screenPosition)
    {
        inputPointArray[activePointCount % inputPointCount].Set(screenPosition);
        inputLatestPoint = inputPointArray[activePointCount % inputPointCount];
        ++activePointCount;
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

    float GetDistanceBetweenPoints(KAInputPoint point1, KAInputPoint point2)
    {
        return (point2.position.x - point1.position.x) / Screen.width;
    }

    float FormatGesturePower(float gesturePower)
    {
        // calculated adjusted power
        var adjustedPower = (Mathf.Abs(gesturePower) - momentumMinPower);
        var gesturePowerSign = Mathf.Sign(gesturePower);
        var squaredAdjustedPower = adjustedPower * adjustedPower;
        if (adjustedPower < momentumMinPower || Mathf.Abs(squaredAdjustedPower) < momentumMinFormattedPower)
        {
            return 0f;
        }

        if (adjustedPower <= quarterTurnPowerCap)
        {
            return adjustedPower * gesturePowerSign;
        }

        var flickCap = 800f;
        var finalSquaredAdjustedPower = Mathf.Clamp(squaredAdjustedPower * gesturePowerSign, -flickCap, flickCap);
        var momentumPowerCalc = Mathf.Max(0, Mathf.Abs(finalSquaredAdjustedPower)) * gesturePowerSign;
        return momentumPowerCalc;
    }

    void GetFinalGesture()
    {
        if (PointCount > 2)
        {
            int simpleGestureSign = (int)Mathf.Sign(GetSimpleDistance());

            KAInputPoint pointA = inputDownPoint;
            KAInputPoint pointB = inputUpPoint;

            KAInputPoint pointBackstepA;
            KAInputPoint pointBackstepB = inputUpPoint;

            int backstepIndex = activePointCount - 2;
            float distance = 0;
            int sign = 0;
            bool foundNewFinalPoint = false;
            while (backstepIndex >= 0 && backstepIndex >= activePointCount - inputPointCount)
            {
                pointBackstepA = inputPointArray[(backstepIndex + inputPointCount) % inputPointCount];
                distance = pointBackstepA.ViewportX - pointBackstepB.ViewportX;

                sign = (int)Mathf.Sign(distance);

                if (foundNewFinalPoint)
                {
                    if (sign != simpleGestureSign)
                    {
                        pointA = pointBackstepA;
                        break;
                    }
                }
                else
                {
                    if (sign == simpleGestureSign)
                    {
                        if (Mathf.Abs(distance) >= pointDirectionChangeDeadzone)
                        {
                            foundNewFinalPoint = true;
                            pointA = pointBackstepA;
                        }
                    }
                }

                --backstepIndex;
                pointBackstepB = pointBackstepA;
            }

            endPoints[0] = pointA;
            endPoints[1] = pointB;
        }
        else
        {
            endPoints[0] = inputDownPoint;
            endPoints[1] = inputUpPoint;
        }

    }

    void OnDrawGizmos()
    {
        if (Application.isEditor && Application.isPlaying)
        {
            // Drawing Points
            pointIndex = 0;
            while (pointIndex < Mathf.Min(activePointCount, inputPointCount))
            {
                Gizmos.color = Color.red;
                Gizmos.DrawCube(inputPointArray[pointIndex].WorldPosition, Vector3.one * 0.15f);
                ++pointIndex;
            }
        }
    }

    Quaternion GetPlayerPivotDipRotation()
    {
        return GetPlayerPivotDipRotation(Platform.Angle, 1f);
    }

    Quaternion GetPlayerPivotDipRotation(float platformRotation, float factor = 1f)
    {
        float xDipAmount = 1f - 2f * Mathf.Abs(Mathf.DeltaAngle(platformRotation, 135f) / 180f);
        float zDipAmount = 1f - 2f * Mathf.Abs(Mathf.DeltaAngle(platformRotation, 225f) / 180f);
        float dip = 2.0f;
        var newRotation = Quaternion.Euler(xDipAmount * dip * factor, 0f, zDipAmount * dip * factor);
        return newRotation;
    }

    public void ResetSpinCounter()
    {
        spinCount = 0;
    }

    public void ResetMomentum()
    {
        inputDown = false;
        touchDown = false;
        mouseDown = false;
        spinPower = 0f;
    }

    public void ResetPlatformInputDownAngle()
    {
        inputDownAngle = Platform.Angle;
    }

    public void ResetTricks()
    {
        spinCount = 0;
        bounceCount = 0;
    }
}
