/*
 * Slides the main texture offset from zero to offset every interval seconds, snapping back to zero
 * at each wrap.
 */
using UnityEngine;

public class UVOffset : MonoBehaviour {
	Material mat;
	public Vector2 offset = Vector2.one;
	public float interval = 1f;
	
	void Start () {
		mat = GetComponent<Renderer>().material;
	}
	
	void Update () {
		mat.mainTextureOffset = Mathf.Repeat(Time.time, interval)/interval * offset;
	}
}
