/*
 * Slides the object along x as the device tilts. Each frame the raw x acceleration is smoothed,
 * passed through a deadzone, scaled and clamped, and the current x eases toward that target. OnGUI
 * prints the raw acceleration axes.
 */
using UnityEngine;
using DORVEZA.Extensions.Transform_;

public class TrackTilt : MonoBehaviour
{

    private float targetX = 0;
    private float currentX;
    public float xSmoothing = 5;
    public float xSize = 2.5f;
    public float xSensitivity = 1.5f;
    public float xDeadzone = 0.1f;

    private DORVEZANumberSmoother accelXSmooth;
    void Start()
    {
        accelXSmooth = new DORVEZANumberSmoother(10, 0);
    }

    void Update()
    {
        accelXSmooth.AddValue(Input.acceleration.x);
        // The clamp keeps the target within plus or minus xSize, which is 2.5 with the defaults.
        targetX = Mathf.Clamp(DORVEZAMath.DeadzoneSmooth(accelXSmooth.SmoothedValue, xDeadzone) * xSensitivity * xSize, -xSize, xSize);
        // The smoothing factor is held at 1 or more.
        currentX = DORVEZAEase.Twease(currentX, targetX, Mathf.Max(1, xSmoothing));
        transform.SetX(currentX);
    }

    void OnGUI()
    {
        GUILayout.Label(Input.acceleration.x.ToString());
        GUILayout.Label(Input.acceleration.y.ToString());
        GUILayout.Label(Input.acceleration.z.ToString());
    }
}
