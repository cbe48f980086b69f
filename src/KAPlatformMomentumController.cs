/*
 * Turns touch input into platform rotation. While a finger is down, the platform follows
 * horizontal drag, measured from the angle it had at touch-down. On release, the last
 * one-direction stretch of the swipe gives a speed that becomes spin power. UpdatePlatformAngle
 * then uses up that power each frame, and near the end it settles the platform on the target
 * quarter-turn angle. OnInputDown must run before moves and release, because it clears the points
 * and the release math reads the first and last of them.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(CHPlatform))]
public class KAPlatformMomentumController : MonoBehaviour
{
    public bool snap = true;

    public float dragSensitivity = 2.2f;
    public float dragPower = 100;
    public float spinPerSecond = 540;
    public float momentumMinPower = 1;
    public float momentumMinFormattedPower = 0.2f;
    public float snapWhenPowerBelow = 90;
    public float snapWhenCloseToPerfect = 20;
    public float pointDirectionChangeDeadzone = 0.1f;

    /// <summary>
    /// Touch samples of the current gesture, oldest first; cleared on each new touch-down.
    /// </summary>
    private List<KAInputPoint> inputPoints = new List<KAInputPoint>();
    /// <summary>
    /// Start and end samples chosen by GetFinalGesture for the release speed.
    /// </summary>
    private KAInputPoint[] endPoints = new KAInputPoint[2];

    private CHPlatform platform;
    private bool inputDown;
    private float inputDownAngle;
    private float targetEndAngle;
    private float targetEndPerfectAngle;
    private float spinStartPower;
    private float spinPower;
    private float currentSpinPerSecond;

    private float startSpinPerSecond;

    private CHPlatform Platform
    {
        get
        {
            if (platform == null)
            {
                platform = GetComponent<CHPlatform>();
            }
            return platform;
        }
    }

    /// <summary>
    /// Fraction of the initial spin already used, e.g. start 360 with 90 left gives 0.75; it is 0
    /// when either value is 0.
    /// </summary>
    private float SpinProgress { get { return (spinStartPower == 0 || spinPower == 0) ? 0 : 1 - (spinPower / spinStartPower); } }

    private int PointCount { get { return inputPoints.Count; } }
    private float PlatformAngle { get { return transform.localRotation.eulerAngles.y; } set { transform.localRotation = Quaternion.Euler(0, value, 0); } }
    private KAInputPoint FirstPoint { get { return inputPoints[0]; } }
    private KAInputPoint LastPoint { get { return inputPoints[inputPoints.Count - 1]; } }

    private void Update()
    {
        // Returning here also skips UpdatePlatformAngle, so an ongoing spin pauses while input is
        // disabled.
        if (Platform.IsInputDisabled)
        {
            return;
        }

        if (inputDown == false && Input.touchCount > 0)
        {
            OnInputDown();
        }
        else if (inputDown == true && Input.touchCount == 0)
        {
            OnInputUp();
        }
        else if (inputDown == true && Input.touchCount > 0)
        {
            OnInputMove();
        }

        // Runs every frame regardless of touches, so a released spin keeps turning after the
        // finger lifts.
        UpdatePlatformAngle();
    }

    void UpdatePlatformAngle()
    {
        if (spinPower != 0)
        {
            float diffSpinAngle = Mathf.DeltaAngle(targetEndPerfectAngle, Platform.Angle);

            // Near the end of a slow spin, the remaining power is replaced by the offset to the
            // target angle. For example, at angle 100 with target 90 the power becomes 10, and
            // using it up lands exactly on 90.
            if (snap && Mathf.Abs(spinPower) <= snapWhenPowerBelow && Mathf.Abs(diffSpinAngle) <= snapWhenCloseToPerfect)
            {
                spinPower = diffSpinAngle;
            }

            // The step grows as the spin progresses: at 540 per second and 60 fps it starts at 9
            // degrees and approaches 18.
            float nextSpinPower = Mathf.MoveTowards(spinPower, 0, currentSpinPerSecond * Time.deltaTime * (1 + SpinProgress));
            float powerUsed = spinPower - nextSpinPower;
            float targetAngle = Platform.Angle - powerUsed;

            float angleToSnap = DORVEZAMath.RoundTo(targetAngle, 90);
            float snapDiff = Mathf.DeltaAngle(angleToSnap, targetAngle);

            spinPower -= powerUsed;
            // Positive power lowers the angle; both values drop by the same amount, so the spin
            // ends when the power reaches 0.
            Platform.Angle -= powerUsed;

        }
    }

    void OnInputDown()
    {
        inputPoints.Clear();

        inputDown = true;

        inputDownAngle = Platform.Angle;
        // Zeroing the power stops any spin still running, so a new touch grabs the platform.
        spinPower = 0;
        spinStartPower = 0;

        AddInputPoint();


    }

    void OnInputMove()
    {
        AddInputPoint();

        // First minus last, so dragging right by 0.1 of the viewport gives -0.1 × 2.2 × 100 = -22
        // degrees.
        float diff = FirstPoint.ViewportX - LastPoint.ViewportX;
        float distance = diff * dragSensitivity;

        Platform.Angle = inputDownAngle + (distance * dragPower);
    }

    void OnInputUp()
    {
        inputDown = false;

        float simpleTime = GetSimpleTime();
        float simpleDistance = GetSimpleDistance();

        GetFinalGesture();

        // Horizontal distance as a fraction of screen width, divided by the time difference, gives
        // the release speed.
        float distance = GetDistanceBetweenPoints(endPoints[0], endPoints[1]);
        float time = GetTimeBetweenPoints(endPoints[0], endPoints[1]);
        float power = time == 0 ? 0 : distance / time;
        float powerFormatted = FormatGesturePower(power);
        // Each formatted unit is a quarter turn of spin power.
        float gestureSpinPower = powerFormatted * 90;

        spinStartPower = spinPower = gestureSpinPower;

        // Formatted power is clamped to ±8, so the spin is at most 720 degrees. Adding 720
        // therefore keeps the left operand non-negative before the modulo.
        float endAngle = (Platform.Angle + 720 - gestureSpinPower) % 360;
        float endPerfectAngle = DORVEZAMath.RoundTo(endAngle, 90);

        targetEndAngle = endAngle;
        targetEndPerfectAngle = endPerfectAngle;

        // Faster swipes also spin faster, e.g. formatted power 4 gives 2160 degrees per second;
        // slow ones keep the base rate.
        startSpinPerSecond = currentSpinPerSecond = spinPerSecond * Mathf.Max(1, Mathf.Abs(powerFormatted));
    }

    void AddInputPoint()
    {
        AddInputPoint(Input.GetTouch(0));
    }

    void AddInputPoint(Touch touch)
    {
        KAInputPoint point = new KAInputPoint(touch);
        inputPoints.Add(point);
    }

    float GetSimpleTime()
    {
        return GetTimeBetweenPoints(FirstPoint, LastPoint);
    }

    float GetTimeBetweenPoints(KAInputPoint point1, KAInputPoint point2)
    {
        return point2.time - point1.time;
    }

    float GetSimpleDistance()
    {
        return GetDistanceBetweenPoints(FirstPoint, LastPoint);
    }

    float GetDistanceBetweenPoints(KAInputPoint point1, KAInputPoint point2)
    {
        return (point2.position.x - point1.position.x) / Screen.width;
    }

    float FormatGesturePower(float gesturePower)
    {
        // With default settings, a speed of -5 gives initial 4 and formatted 1.2, returned as
        // -1.2. A speed of 2.5 gives 0.45, raised to the 0.5 floor. Any speed below 2 returns 0.
        float initialPower = Mathf.Abs(gesturePower) - momentumMinPower;
        float formattedPower = (initialPower * 0.3f);

        if (initialPower < momentumMinPower || Mathf.Abs(formattedPower) < momentumMinFormattedPower)
        {
            return 0;
        }

        float maxError = 8;
        // Caps the result at ±8 while keeping the swipe direction.
        float clampedPower = Mathf.Clamp(formattedPower * Mathf.Sign(gesturePower), -maxError, maxError);
        float finalPower = Mathf.Max(0.5f, Mathf.Abs(clampedPower)) * Mathf.Sign(clampedPower);

        Debug.Log(initialPower + ", " + formattedPower + " ---> " + finalPower);
        return finalPower;
    }

    void GetFinalGesture()
    {
        // Walks backward from the newest sample, comparing each step's sign (earlier minus later
        // ViewportX) with the whole swipe's sign. The first matching step at least the deadzone
        // long marks a start candidate. After that, the first step with a different sign moves the
        // start to that earlier point and ends the walk.
        if (PointCount > 2)
        {
            int currentSign = (int)Mathf.Sign(GetSimpleDistance());
            KAInputPoint firstPoint = FirstPoint;
            KAInputPoint lastPoint = LastPoint;

            KAInputPoint currentPoint, previousPoint = LastPoint;
            float distance = 0;
            int distanceSign = 0;
            int i = inputPoints.Count - 2;
            bool passedTestPoint = false;

            while (i >= 0)
            {
                currentPoint = inputPoints[i];

                distance = currentPoint.ViewportX - previousPoint.ViewportX;
                distanceSign = (int)Mathf.Sign(distance);

                if (passedTestPoint == true)
                {
                    if (distanceSign != currentSign)
                    {
                        firstPoint = currentPoint;
                        break;
                    }
                }
                else
                {
                    if (distanceSign == currentSign && Mathf.Abs(distance) >= pointDirectionChangeDeadzone)
                    {
                        passedTestPoint = true;
                        firstPoint = currentPoint;
                    }
                }

                i--;
                previousPoint = currentPoint;
            }

            endPoints[0] = firstPoint;
            endPoints[1] = lastPoint;
        }
        else
        {
            // With two or fewer samples, the whole gesture is used.
            endPoints[0] = FirstPoint;
            endPoints[1] = LastPoint;
        }
    }

    void OnDrawGizmos()
    {
        // Draws the samples as blue cubes linked in order by yellow lines, only while playing in
        // the editor.
        if (Application.isEditor && Application.isPlaying)
        {
            Vector3? lastPoint = null;

            foreach (KAInputPoint point in inputPoints)
            {
                Gizmos.color = Color.blue;
                Gizmos.DrawCube(point.WorldPosition, Vector3.one * 0.1f);

                if (lastPoint.HasValue)
                {
                    Gizmos.color = Color.yellow;
                    Gizmos.DrawLine(lastPoint.Value, point.WorldPosition);
                }

                lastPoint = point.WorldPosition;
            }
        }
    }
}
