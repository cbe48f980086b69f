/*
 * Spins this object about its Z axis by the change in the target's Y rotation each frame, scaled
 * by trackAxis.z, so it mirrors the target's yaw turns.
 */
using UnityEngine;

public class KAWindmill : MonoBehaviour 
{
	public Transform target;
	public Vector3 trackAxis = Vector3.one;
	Vector3 previousRotation = Vector3.zero;
	Vector3 currentRotation = Vector3.zero;
	Vector3 deltaRotation = Vector3.zero;
	Vector3 rotation = Vector3.zero;
	public bool isLocal = true;

	void Start()
	{
		if(target != null)
		{
			SetTarget(target);
		}
	}

	void LateUpdate()
	{
		if(target != null)
		{
			currentRotation = target.rotation.eulerAngles;
			UpdateDeltaRotation();
			
			rotation.z = deltaRotation.y * trackAxis.z;
			transform.rotation *= Quaternion.Euler(rotation);
	
			previousRotation = target.rotation.eulerAngles;
		}
	}

	void UpdateDeltaRotation()
	{
		for (int i = 0, l = 3; i < l; i++)
		{
			// DeltaAngle handles wrap-around, so going from 350 to 10 degrees gives +20, not -340.
			deltaRotation[i] = Mathf.DeltaAngle (previousRotation [i], currentRotation [i]);
		}
	}

	public void SetTarget(Transform newTarget)
	{
		target = newTarget;
		// Seeding both values avoids a large first-frame jump toward the target's current angle.
		previousRotation = target.rotation.eulerAngles;
		currentRotation = target.rotation.eulerAngles;
	}
}
