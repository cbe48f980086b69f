/*
 * Stretches the object's local x and/or y scale to match the main camera's visible width and
 * height in world units, whenever ScreenTransform calls OnScreenUpdate.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScreenSizer : ScreenTransform {
	public bool stretchHorizontal = false;
	public bool stretchVertical = false;
	
	private Vector3 WorldSpaceLeftBottom{
		get{
			return Camera.main.ViewportToWorldPoint(Vector2.zero);
		}
	}
	
	private Vector3 WorldSpaceRightTop{
		get{
			return Camera.main.ViewportToWorldPoint(Vector2.one);
		}
	}
	
	private float ScreenWidthInWorldSpace
	{
		get{
			// Measured between viewport corners (0,0) and (1,1); for example, an orthographic
			// camera with size 5 at 16:9 gives about 17.8 by 10 units.
			return Mathf.Abs(WorldSpaceLeftBottom.x - WorldSpaceRightTop.x);
		}
	}
	
	private float ScreenHeightInWorldSpace
	{
		get{
			return Mathf.Abs(WorldSpaceLeftBottom.y - WorldSpaceRightTop.y);
		}
	}
	
	/// <summary>
	/// A reused field whose z is never changed, so local z scale is always reset to 1 and
	/// unstretched axes are set to 1.
	/// </summary>
	Vector3 scale = Vector3.one;
	protected override void OnScreenUpdate()
	{
		scale.x = stretchHorizontal ? ScreenWidthInWorldSpace : 1;
		scale.y = stretchVertical ? ScreenHeightInWorldSpace : 1;
		transform.localScale = scale;
	}
}
