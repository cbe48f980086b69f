/*
 * Pins the object to a viewport point of the main camera, where (0.5,0.5) is the screen centre,
 * whenever ScreenTransform calls OnScreenUpdate.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScreenAnchor : ScreenTransform {
	public Vector2 screenSpace = Vector2.one*0.5f;
	
	private Vector3 WorldSpace{
		get{
			return Camera.main.ViewportToWorldPoint(screenSpace);
		}
	}

	protected override void OnScreenUpdate()
	{
		transform.position = WorldSpace;
	}
}
