/*
 * Places and toggles a Projector-based shadow. SetHeight raises it above the local position
 * captured in Start by a fraction of heightOffset, and the other methods swap its material or
 * switch it on and off.
 */
using UnityEngine;

[RequireComponent(typeof(Projector))]
public class CHShadowProjector : CHMonoBehaviour
{
	public float heightOffset = 5;
	
	private Projector _projector;
	private Projector projector
	{
		get
		{
			if(_projector == null)
				_projector = GetComponent<Projector>();
			return _projector;
		}
	}
	private Vector3 startPosition = Vector3.zero;
	private Vector3 currentPosition = Vector3.zero;
	
	void Start()
	{
		startPosition = transform.localPosition;
		currentPosition = startPosition;
	}
	
	public void SetShape(CHShape shape)
	{
		SetMaterial(shape.shadowMaterial);
	}
	
	public void SetMaterial(Material newMaterial)
	{
		projector.material = newMaterial;
	}
	
	public void SetShadowTexture(Texture2D newShadowTexture)
	{
		if(newShadowTexture != null)
		{
			projector.enabled = true;
		}
		else
		{
			projector.enabled = false;
		}
	}
	
	public void SetHeight(float progress01)
	{
		// Progress 0.5 with heightOffset 5 lifts it 2.5 above the start position.
		currentPosition.y = startPosition.y + heightOffset*progress01;
		transform.localPosition = currentPosition;
	}
	
	public void SetProjectEnabled(bool isEnabled)
	{
		projector.enabled = isEnabled;
	}
}
