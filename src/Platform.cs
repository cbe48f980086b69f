/*
 * Base platform that holds a Y-axis rotation angle. It also reports whether input is blocked,
 * either by its own flag or by the game being paused. Its empty virtual hooks let subclasses react
 * to spin and input events. The momentum component is found lazily, with an error logged if it is
 * absent.
 */
using UnityEngine;

public class Platform : CHMonoBehaviour
{
    public bool IsInputDisabled { get { return inputDisabled || CHGameManager.IsPaused(); } }
    protected bool inputDisabled;

    public bool AlwaysUpdate;

    private PlatformWheelMomentum _platformWheelMomentum;
    public PlatformWheelMomentum platformWheelMomentum
    {
        get
        {
            if (_platformWheelMomentum == null)
            {
                _platformWheelMomentum = GetComponent<PlatformWheelMomentum>();
                if (_platformWheelMomentum == null)
                {
                    Debug.LogError("Missing component, PlatformWheelMomentum");
                }
            }
            return _platformWheelMomentum;
        }
    }

    public float Angle
    {
        get
        {
            // Euler angles read back in the 0–360 range, so setting -10 reads back as 350.
            return transform.localRotation.eulerAngles.y;
        }
        set
        {
            // Setting Angle passes snap as false; callers wanting snapping must call
            // SetPlatformAngle directly.
            SetPlatformAngle(value, false);
        }
    }

    public float BestMatchAngle
    {
        get
        {
            return DORVEZAMath.RoundTo(Angle, 90);
        }
    }

    public Transform playerPivot;

    public virtual void SetPlatformAngle(float newPlatformAngle, bool snap = true)
    {
        transform.localRotation = Quaternion.Euler(0, newPlatformAngle, 0);
    }

    public void ResetMomentum()
    {
        platformWheelMomentum.ResetMomentum();
    }

    public virtual float BestMatchAngleWithMomentum(float momentum)
    {
        return BestMatchAngle;
    }

    public virtual void OnSpinStart()
    {

    }

    public virtual void OnSpinStop()
    {

    }

    public virtual void OnPlatformLockIn()
    {

    }

    public virtual void OnInputUp()
    {

    }
}
