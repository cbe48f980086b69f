/*
 * Spins the object each frame by rotationPerSecond degrees times elapsed time. It uses unscaled
 * time when ignoreTimeScale is set, and stops while the time scale is zero (unless ignored) or
 * DORVEZATime is paused.
 */
using UnityEngine;

public class CHCloudSystem : MonoBehaviour
{
	public bool ignoreTimeScale = false;
	public Vector3 rotationPerSecond = Vector3.zero;

	private Quaternion _rotationPerSecond = Quaternion.identity;
	
	void Start()
	{
		_rotationPerSecond = Quaternion.Euler(rotationPerSecond);
	}

	public void SetRotationPerSecond(Vector3 newRPS)
	{
		rotationPerSecond = newRPS;
		_rotationPerSecond = Quaternion.Euler(rotationPerSecond);
	}
	
	void Update()
	{
		if (ignoreTimeScale || Time.timeScale > 0f)
		{
			if (!DORVEZATime.IsPaused)
			{
				transform.localRotation *= Quaternion.Euler(rotationPerSecond * (ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime));
			}
		}
	}
}
