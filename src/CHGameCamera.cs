/*
 * Singleton game camera. Start records the starting pose and immediately displaces the camera by
 * zoomLocalPosition; Zoom, run directly, after a delay or from the inspector toggle, eases it back
 * to the start local position over zoomDuration. The reset and shake helpers reparent the camera
 * to gameWrapper first.
 */
using UnityEngine;
using System.Collections;

public class CHGameCamera : Singleton<CHGameCamera>
{	
	public Transform gameWrapper;
	public bool doZoom = false;
	public float zoomDuration = 1f;
	public Vector3 zoomLocalPosition = Vector3.zero;
	private Vector3 startLocalPosition = Vector3.zero;
	private Vector3 startPosition = Vector3.zero;
	private Quaternion startRotation = Quaternion.identity;

	void Update()
	{
		if (doZoom)
		{
			// Cleared before zooming, so one inspector toggle gives exactly one zoom.
			doZoom = false;
			Zoom();
		}
	}

	void Start()
	{
		startPosition = transform.position;
		startRotation = transform.rotation;
		startLocalPosition = transform.localPosition;

		transform.localPosition = startLocalPosition + zoomLocalPosition;
	}
	
	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawLine(transform.position, transform.TransformPoint(zoomLocalPosition));
	}

	public void ResetPosition()
	{
		transform.parent = gameWrapper;
		transform.position = startPosition;
	}

	public void ResetRotation()
	{
		transform.parent = gameWrapper;
		transform.rotation = startRotation;
	}

	public void MoveToResetPosition()
	{
		transform.parent = gameWrapper;
		iTween.MoveTo(this.gameObject, iTween.Hash("position", startLocalPosition,
		                                           "time", 1f,
		                                           "islocal", true,
		                                           "ignoretimescale", true));
	}
	
	public static void ShakeCamera(Vector3 amount, float duration)
	{
		// Snaps back to the recorded world start position so the shake centres there.
		Instance.ResetPosition();
		iTween.ShakePosition(Instance.gameObject, iTween.Hash("amount", amount,
		                                                      "time", duration,
		                                                      "ignoretimescale", true));
	}

	public static void ZoomCam(float delay = 0f)
	{
		Instance.Zoom(delay);
	}
	
	public void Zoom(float delay = 0f)
	{
		// A zero or negative delay zooms at once; otherwise a coroutine waits that many scaled
		// seconds.
		if (delay <= 0)
		{
			_Zoom();
		}
		else
		{
			StartCoroutine(ZoomWithDelay(delay));
		}
	}

	private IEnumerator ZoomWithDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		_Zoom();
	}
	
	private void _Zoom()
	{
		transform.localPosition = startLocalPosition + zoomLocalPosition;
		DORVEZATimer zoomTimer = new DORVEZATimer(duration: zoomDuration,
		                                  preLerpAction: (timer) =>
		                                  					{
		                                  						transform.localPosition = startLocalPosition;
		                                  					},
		                                  lerpAction: (timer) =>
		                                  					{
		                                  						// The offset is scaled by CubicIn of the inverse
		                                  						// progress, so it shrinks from full to none. At half
		                                  						// progress it is 0.5³ = 0.125 of the offset.
		                                  						transform.localPosition = startLocalPosition + DORVEZAEase.CubicIn(timer.InverseProgress) * zoomLocalPosition;
		                                  					});
	}
}
