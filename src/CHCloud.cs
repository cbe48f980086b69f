/*
 * Moves the object on a looping path around its start position. The x axis follows a sine and the
 * y and z axes follow a cosine, each scaled by that axis's range.
 */
using UnityEngine;

public class CHCloud : MonoBehaviour
{
	public Vector3 movementRange = Vector3.one;
	public float movementSpeed = 1f;

	private float timeOffset;
	private Vector3 startPosition = Vector3.zero;
	private Vector3 currentPosition = Vector3.zero;
	private Vector3 targetPosition = Vector3.zero;

	private float MovementSpeed
	{
		get { return movementSpeed * CHGameManager.GameSpeed(); }
	}

	private float AnimationTime
	{
		get { return Time.time + timeOffset; }
		set {}
	}

	void Start()
	{
		// A random phase offset keeps clouds with equal settings from moving in step.
		timeOffset = Random.Range(0f, 23456f);
		targetPosition = currentPosition = startPosition = transform.position;
	}
	
	void Update()
	{
		// An axis with zero range keeps its start coordinate, because targetPosition was
		// initialised there.
		if (movementRange.x != 0f)
		{
			targetPosition.x = startPosition.x + Mathf.Sin(AnimationTime * movementSpeed) * movementRange.x;
		}

		if (movementRange.y != 0f)
		{
			targetPosition.y = startPosition.y + Mathf.Cos(AnimationTime * movementSpeed) * movementRange.y;
		}

		if (movementRange.z != 0f)
		{
			targetPosition.z = startPosition.z + Mathf.Cos(AnimationTime * movementSpeed) * movementRange.z;
		}

		currentPosition = targetPosition;
		transform.position = currentPosition;
	}
}
