/*
 * Sets the light to a random intensity between minIntensity and maxIntensity every interval
 * seconds, in a coroutine started once.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Light))]
public class LightFlicker : MonoBehaviour {
	public float interval = 0.1f;
	public float minIntensity = 1f;
	public float maxIntensity = 4f;
	
	void Start () {
		StartCoroutine(Flicker());
	}
	
	IEnumerator Flicker () {
		// Disabling ends the loop, and re-enabling doesn't restart it.
		while(enabled){
			GetComponent<Light>().intensity = Random.Range(minIntensity, maxIntensity);
			yield return new WaitForSeconds(interval);
		}
	}
}
