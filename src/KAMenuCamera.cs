/*
 * Slides the menu camera from its starting local position by zoomLocalPosition on request,
 * optionally after a delay, and puts it back at the start whenever the game state is not the menu.
 */
using System.Collections;
using UnityEngine;
using DORVEZA;

[RequireComponent(typeof(Camera))]
public class KAMenuCamera : MonoBehaviour
{
	public float zoomDuration = 1f;
	public Vector3 zoomLocalPosition = Vector3.zero;

	Vector3 startLocalPosition = Vector3.zero;

	#region Game Lifecycle
	void Awake()
	{
		KAGameStateManager.OnGameStateChange += HandleOnGameStateChange;
		startLocalPosition = transform.localPosition;
		// Applies the current state at once, since a change fired before this subscription would
		// be missed.
		HandleOnGameStateChange(KAGameStateManager.GameState);
	}

	void OnDestroy()
	{
		KAGameStateManager.OnGameStateChange -= HandleOnGameStateChange;
	}
	#endregion

	void HandleOnGameStateChange(KAGameState gameState)
	{
		if(gameState != KAGameState.Menu)
		{
			transform.localPosition = startLocalPosition;
		}
	}

	void Start()
	{
		// Overwrites the position recorded in Awake, so any move made between Awake and Start
		// becomes the new start.
		startLocalPosition = transform.localPosition;
	}

	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawLine(transform.position, transform.position + zoomLocalPosition);
	}

	public void Zoom(float delay = 0.0f)
	{
		if(delay <= 0.0f) { _Zoom(); }
		else { StartCoroutine(ZoomWithDelay(delay)); }
	}

	IEnumerator ZoomWithDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		_Zoom();
	}

	void _Zoom()
	{
		DORVEZATimer zoomTimer = new DORVEZATimer(zoomDuration,
		                      (DORVEZATimer timer) => 
		                      {
		                      		transform.localPosition = startLocalPosition + zoomLocalPosition;
		                      },
		                      (DORVEZATimer timer) =>
		                      {
										// The offset is zoomLocalPosition scaled by the eased
										// progress; the end callback sets the full offset exactly.
										transform.localPosition = startLocalPosition + DORVEZAEase.CubicIn(timer.Progress) * zoomLocalPosition;
		                      });	
	}
}
