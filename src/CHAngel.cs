/*
 * Runs a looping wing cycle from one timer: each frame Update picks the flap or rise phase, and
 * UpdateWingAngle eases the wing angle and accumulates flapPower, which FlapPower exposes and the
 * gizmo draws.
 */
using UnityEngine;

public class CHAngel : MonoBehaviour
{
    public Transform halo;
    public Transform angelWingLeft;
    public Transform angelWingRight;

    public float flapSpeed = 0.3f;
    public float flapAngle = 30;

    public float riseSpeed = 1.0f;
    public float riseAngle = -15;

    private float animationTimer = 0;
    private float wingAngle = 0;
    private float flapPower = 0;

    private Vector3 haloStartPosition = Vector3.zero;
    private Vector3 haloCurrentPosition = Vector3.zero;

    public float FlapPower { get { return this.flapPower; } }

    private void Start()
    {
        if (this.halo != null)
            this.haloStartPosition = this.halo.localPosition;
        this.haloCurrentPosition = this.haloStartPosition;
    }

    private void Update()
    {
        this.animationTimer += Time.deltaTime;

        // Flap runs until flapSpeed (by default 30 to -15 degrees over 0.3 s), then rise for
        // riseSpeed; after both, the timer resets and the wings keep last frame's angle.
        if (this.animationTimer <= this.flapSpeed)
            this.UpdateWingAngle(this.flapAngle, this.riseAngle, this.animationTimer / this.flapSpeed, true);
        else if (this.animationTimer <= this.flapSpeed + this.riseSpeed)
            this.UpdateWingAngle(this.riseAngle, this.flapAngle, (this.animationTimer - this.flapSpeed) / this.riseSpeed, false);
        else
            this.animationTimer = 0;

        this.angelWingRight.localRotation = Quaternion.Euler(0, 0, this.wingAngle);
        // A 180 yaw mirrors the left wing so one angle drives both.
        this.angelWingLeft.localRotation = Quaternion.Euler(0, 180, this.wingAngle);

        // PingPong goes 0 to 1 and back every 2 seconds, lifting the halo up to 0.06.
        if (this.halo != null)
        {
            this.haloCurrentPosition.y = this.haloStartPosition.y + DORVEZAEase.QuadInOut(Mathf.PingPong(Time.time, 1)) * 0.06f;
            this.halo.localPosition = this.haloCurrentPosition;
        }
    }

    private void UpdateWingAngle(float startAngle, float endAngle, float progress01, bool isFlapping)
    {
        float newWingAngle = Mathf.Lerp(startAngle, endAngle, DORVEZAEase.QuadInOut(progress01));

        if (isFlapping)
        {
            // Positive only when the angle falls, so only downward strokes add lift, 0.1 per
            // degree.
            float deltaAngle = Mathf.DeltaAngle(newWingAngle, this.wingAngle);

            if (deltaAngle > 0)
                this.flapPower += deltaAngle * 0.1f;
        }

        // Decay runs every frame, including during the rise.
        this.flapPower *= 0.965f;
        this.wingAngle = newWingAngle;
    }

    public void SetVisible(bool isVisible)
    {
        this.gameObject.SetActive(isVisible);
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.magenta;
        Gizmos.DrawLine(this.transform.position, this.transform.position + Vector3.up * this.flapPower);
    }
}
