/*
 * Every physics step, moves the camera to its start plus (target − start), weighted per axis by
 * trackAxis.
 */
using UnityEngine;


public class CameraTrack : MonoBehaviour
{

    public Transform trackTarget;
    /// <summary>
    /// Vector2.one converts to (1, 1, 0), so z is not tracked by default.
    /// </summary>
    public Vector3 trackAxis = Vector2.one;

    Vector3 anchorPosition;
    Vector3 deltaPosition;

    void Awake()
    {
        anchorPosition = transform.position;
        UpdatePosition();
    }

    void FixedUpdate()
    {
        UpdatePosition();
    }

    void UpdatePosition()
    {
        deltaPosition = Vector3.Scale(trackTarget.position - anchorPosition, trackAxis);
        transform.position = anchorPosition + deltaPosition;
    }
}
