/*
 * Scrolls the renderer's main texture linearly from Start: offset × elapsed seconds × speed.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class TextureOffset : MonoBehaviour {
	public Vector2 offset = Vector2.one;
	public float speed = 0.5f;
	
	private Material material;
	private float startTime;
	
	private float AnimationTime{get{return Mathf.Max(0, Time.time - startTime);}}
	
	void Start () {
		// Renderer.material returns this renderer's own instance, so objects sharing the material
		// don't scroll; for example, offset (1,1) with speed 0.5 reaches (2,2) after 4 seconds.
		material = GetComponent<Renderer>().material;
		startTime = Time.time;
	}
	
	void Update () {
		if (material != null)
		{
			material.mainTextureOffset = offset * AnimationTime * speed;
		}
	}
}
