/*
 * Makes a star pulse its scale between a small size and a glow size with eased ping-pong timing.
 * Each star gets a random size, phase and speed.
 */
using UnityEngine;

public class CHBackgroundStar : MonoBehaviour {

	Vector3 startScale;
	Vector3 glowScale;

	float timeOffset;
	float timeSpeed = 0.5f;

	void Start () {
	    float size = Random.Range(0.5f, 0.7f);
		// For any size, the glow scale is 1.42/0.5 = 2.84 times the start scale.
		startScale = Vector3.one * 0.5f * size;
		glowScale = Vector3.one * 1.42f * size;
		timeOffset = Random.Range(0f, 100f);
		timeSpeed = Random.Range(0.2f, 0.45f);
	}
	
	void Update () {
		transform.localScale = Vector3.Lerp(startScale, glowScale, 
			DORVEZAEase.QuadInOut(Mathf.PingPong(Time.time * timeSpeed + timeOffset, 1)));
	}
}
