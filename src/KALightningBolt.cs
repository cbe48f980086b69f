/*
 * Draws a lightning bolt by moving a trail-rendering object through a jagged path. Bolt picks the
 * endpoints and builds a list of evenly spaced points with random jitter. A coroutine then steps
 * the transform through the points with a short real-time wait between steps. After the last point
 * the object returns itself to the pool. The trail stays inactive until a bolt starts.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
public class KALightningBolt : MonoBehaviour
{
	public TrailRenderer boltTrail;

	public Vector3 startPoint = Vector3.zero;

	public Vector3 endPoint = Vector3.zero;

	public int arcPointCount = 5;

	public Vector3 arcPointSpread = Vector3.zero;

	public float boltDelayMultiplier = 3f;

	private List<Vector3> arcPoints = new List<Vector3>();

	/// <summary>
	/// Position in arcPoints that the animation loop moves to next.
	/// </summary>
	private int animationArcPointIndex;

	private void Awake()
	{
		boltTrail.gameObject.SetActive(false);
	}

	private void Update()
	{
		// Pressing H fires a bolt between two fixed points.
		if (Input.GetKeyDown(KeyCode.H))
		{
			Bolt(new Vector3(2f, 10f, 13f), new Vector3(1f, -9f, 10f));
		}
	}

	public void Bolt(Vector3? startPoint = null, Vector3? endPoint = null)
	{
		boltTrail.gameObject.SetActive(true);
		if (!startPoint.HasValue)
		{
			this.startPoint = base.transform.position;
		}
		else
		{
			this.startPoint = startPoint.Value;
		}
		if (!endPoint.HasValue)
		{
			// With no end point given, the bolt ends at the world origin.
			this.endPoint = Vector3.zero;
		}
		else
		{
			this.endPoint = endPoint.Value;
		}
		Vector3 span = this.endPoint - this.startPoint;
		// Example: from (2,10,13) to (1,-9,10) with 5 arc points, the span is (-1,-19,-3) and each
		// step is a sixth of that, about (-0.17,-3.17,-0.5).
		Vector3 arcStep = span / (arcPointCount + 1);
		arcPoints.Clear();
		arcPoints.Add(this.startPoint);
		for (int i = 1; i <= arcPointCount; i++)
		{
			arcPoints.Add(this.startPoint + i * arcStep + DORVEZARandom.Vector3(arcPointSpread));
		}
		// The list holds arcPointCount + 2 points: the start, the jittered middle points and the
		// end.
		arcPoints.Add(this.endPoint);
		animationArcPointIndex = 0;
		StartBoltAnimation();
	}

	private void StartBoltAnimation()
	{
		StartCoroutine(BoltAnimationLoop());
	}

	private IEnumerator BoltAnimationLoop()
	{
		while (animationArcPointIndex < arcPoints.Count)
		{
			base.transform.position = arcPoints[animationArcPointIndex];
			animationArcPointIndex++;
			// Waits on unscaled real time, so the bolt animates at the same pace under any time
			// scale.
			yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(Time.unscaledDeltaTime * boltDelayMultiplier));
		}
		Remove();
	}

	public void OnSpawn()
	{
		boltTrail.gameObject.SetActive(false);
	}

	public void OnDespawn()
	{
	}

	private void Remove()
	{
		PrefabPool.Destroy(base.gameObject, 0f);
	}
}
