/*
 * Produces a looping 0..1 progress value from game time, optionally eased through DORVEZAEase.Ease.
 */
using UnityEngine;

public class Transformer : MonoBehaviour {
	public DORVEZAEasing ease;
	public float variance = 0.3f;
	public float interval = 1f;
	public bool pingPong = true;
	private float timeOffset = -1;
	
	private float OffsetTime{
		get{
			if(timeOffset < 0){
				// Picked once on first read, so instances drift apart.
				timeOffset = Random.Range(0f, 1000f);
			}
			return Time.time + timeOffset;
		}
	}
	
	public float Progress{
		get{
			if(pingPong){
				// PingPong goes 0→1→0 over two intervals, while Repeat snaps back to 0; with
				// interval 2 at offset time 3.5, these give 0.25 and 0.75.
				return Mathf.PingPong(OffsetTime, interval)/interval;
			}else{
				return Mathf.Repeat(OffsetTime, interval)/interval;
			}
		}
	}
	
	public float EasedProgress{
		get{
			return DORVEZAEase.Ease(ease, Progress);
		}
	}
	
}
