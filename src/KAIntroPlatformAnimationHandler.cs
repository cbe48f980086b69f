/*
 * Animates the intro platform over two seconds, then snaps it to the origin and forwards
 * completion to the platform.
 */
using DORVEZA;
using UnityEngine;

public class KAIntroPlatformAnimationHandler : MonoBehaviour 
{
	public KAIntroPlatform introPlatform;

	DORVEZATimer animationTimer;
	public void OnAnimationComplete()
	{
		if(introPlatform != null)
		{
			introPlatform.OnAnimationComplete();
		}
	}

	public void Play()
	{
		Transform _transform = transform;
		Vector3 _position = new Vector3(0,12,0);
		float easedProgress = 0.0f;

		DORVEZATimer.Reuse(
			ref animationTimer,
			2.0f,
			(DORVEZATimer t) =>
			{
				_transform.localRotation = Quaternion.identity;
				_transform.localPosition = Vector3.zero;
				OnAnimationComplete();
			},
			(DORVEZATimer t) =>
			{
				easedProgress = DORVEZAEase.PowerOut( t.Progress, 1.6f );
				// With eased progress e, the platform sits at height 12·e and is turned 180·e
				// degrees about Y; at e = 0.5 that is 6 units and 90 degrees.
				_position.y = 12 * easedProgress;
				_transform.localPosition = _position;
				_transform.localRotation = Quaternion.Euler(0,180 * easedProgress, 0);
			});
	}
}
