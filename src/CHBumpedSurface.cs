/*
 * Scrolls both the main and bump textures of this object's material by one shared offset, which
 * grows linearly with game time multiplied by speed and offsetPerSecond.
 */
using UnityEngine;

public class CHBumpedSurface : MonoBehaviour 
{
	private Renderer renderer;
	private Material material;
	public float speed = 1f;
	public Vector2 offsetPerSecond = Vector2.one;
	private Vector2 textureOffset = Vector2.zero;

	void Start()
	{
		renderer = GetComponent<Renderer>();
		material = renderer.material;
	}
	
	void Update()
	{
		textureOffset = offsetPerSecond * Time.time * speed;
		material.SetTextureOffset("_MainTex", textureOffset);
		material.SetTextureOffset("_BumpMap", textureOffset);
	}
}
