using UnityEngine;

/// <summary>
/// Holds a tail-target point and a spawn point in this object's local space and gives them in world
/// space. Each world point is cached after the first read unless movingSource is set, in which case
/// it is recomputed on every read.
/// </summary>
public class KAMenuMessenger : MonoBehaviour
{
	public bool movingSource = false;
	private Vector3? worldMessageSource;
	private Vector3? worldMessageSpawn;

    public Vector3 messageSource = Vector3.zero;
	public Vector3 messageSpawn = Vector3.zero;

	public Vector3 WorldMessageSource
	{
		get
		{
			// Without movingSource the cached point does not follow later moves of this transform.
			if (movingSource || worldMessageSource == null)
			{
				worldMessageSource = transform.TransformPoint(messageSource);
			}
			return worldMessageSource.Value;
		}
	}

	public Vector3 WorldMessageSpawn
	{
		get
		{
			if (movingSource || worldMessageSpawn == null)
			{
				worldMessageSpawn = transform.TransformPoint(messageSpawn);
			}
			return worldMessageSpawn.Value;
		}
	}

	/// <summary>
	/// Editor aid: the yellow cube marks the tail target and the blue cube marks the spawn point.
	/// </summary>
	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawCube(transform.TransformPoint(messageSource), Vector3.one * 0.5f);

		Gizmos.color = Color.blue;
		Gizmos.DrawCube(transform.TransformPoint(messageSpawn), Vector3.one * 0.5f);
	}
}
