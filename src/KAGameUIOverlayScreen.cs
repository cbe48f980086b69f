/*
 * Shows two tutorial hints, avoid-fireball and tilt-to-collect. Each plays its animation while
 * Time.timeScale eases down to 0.1, holds, and eases back to 1, then destroys the hint's object
 * once its duration has passed in real time. The screen unloads itself at load if the tutorial is
 * already complete; otherwise it hides on pause, shows on unpause and shows when the tutorial
 * completes.
 */
using UnityEngine;


using System.Collections;

using System.Collections.Generic;

using UnityEngine.UI;


public class KAGameUIOverlayScreen : DORVEZAScreen {

	public DORVEZAAnimationController avoidFireballAnimation;
	public DORVEZAAnimationController tiltToCollectAnimation;



	#region DORVEZAScreen override methods


	public override void OnLoad(){
		
		if(KATutorial.IsComplete){
			// Unloaded for good when the tut is complete
			Unload();
			return;
		}
		
		DORVEZAGameEventManager.GamePaused += OnPause;
		DORVEZAGameEventManager.GameUnpaused += OnUnpause;
		
		CHGameManager.OnTutorialComplete += HandleOnTutorialComplete;
	}


	void OnDestroy(){
		DORVEZAGameEventManager.GamePaused -= OnPause;
		DORVEZAGameEventManager.GameUnpaused -= OnUnpause;
		
		CHGameManager.OnTutorialComplete -= HandleOnTutorialComplete;
	}

	private void HandleOnTutorialComplete(){
		Show(true);
	}

	void OnPause(){
		Hide(true);
	}

	void OnUnpause(){
		Show(true);
	}
	#endregion DORVEZAScreen override methods




	#region Avoid fireball

	public void DisplayAvoidFireball(float delay){
		StartCoroutine(DisplayAvoidFireballWithDelay(delay));
	}

	private IEnumerator DisplayAvoidFireballWithDelay(float delay){
		// WaitForSeconds uses scaled time, so a slow-down already in progress stretches this
		// delay.
		yield return new WaitForSeconds(delay);
		DisplayAvoidFireball();
	}
	
	public void DisplayAvoidFireball(){
		avoidFireballAnimation.transform.localPosition = Vector2.zero;

		avoidFireballAnimation.Play();
		
		float timeSlow = 0.1f;
		
		float totalTime = 3f;


		// How long the time slow is, 0-0.5
		float lerpDuration = 0.20f;
		
		// Progress runs from 0 to 1 over 3 seconds. With lerpDuration 0.2, the scale eases from 1
		// to 0.1 below 0.2, eases back above 0.8 and holds at 0.1 between. The completion lambda
		// sets exactly 1, so the scale ends at 1 whatever the last progress value was.
		DORVEZATimer t = new DORVEZATimer(totalTime, (tt)=>{
			Time.timeScale = 1f;
			
		}, (tt)=>{
			
			// Lerping into the time change
			if(tt.progress < lerpDuration){
				Time.timeScale = Mathf.Lerp(1f, timeSlow, DORVEZAMath.ProgressBetween(0f, lerpDuration, tt.progress));
				
				// Lerping out the time change
			}else if(tt.progress > (1f-lerpDuration)){
				
				Time.timeScale = Mathf.Lerp(timeSlow, 1f, DORVEZAMath.ProgressBetween(1f-lerpDuration, 1f, tt.progress));
				
			}else{
				Time.timeScale = timeSlow;
			}
		});

		StartCoroutine(DestroyGameObjectAfterDelay(totalTime, avoidFireballAnimation.gameObject));
		
	}

	#endregion




	#region Tilt to collect

	public void DisplayTiltToCollect(float delay){
		StartCoroutine(DisplayTiltToCollectWithDelay(delay));
	}

	private IEnumerator DisplayTiltToCollectWithDelay(float delay){
		yield return new WaitForSeconds(delay);
		DisplayTiltToCollect();
	}

	public void DisplayTiltToCollect(){
		tiltToCollectAnimation.transform.localPosition = Vector2.zero;
		
		tiltToCollectAnimation.Play();
		
		float timeSlow = 0.1f;
		
		float totalTime = 2.05f;


		// How long the time slow is, 0-0.5
		float lerpDuration = 0.16f;
		
		// Same curve as the fireball hint, but over 2.05 seconds, with ramps below 0.16 and above
		// 0.84 of progress.
		DORVEZATimer t = new DORVEZATimer(totalTime, (tt)=>{
			Time.timeScale = 1f;
			
		}, (tt)=>{
			
			// Lerping into the time change
			if(tt.progress < lerpDuration){
				Time.timeScale = Mathf.Lerp(1f, timeSlow, DORVEZAMath.ProgressBetween(0f, lerpDuration, tt.progress));
				
				// Lerping out the time change
			}else if(tt.progress > (1f-lerpDuration)){
				
				Time.timeScale = Mathf.Lerp(timeSlow, 1f, DORVEZAMath.ProgressBetween(1f-lerpDuration, 1f, tt.progress));
				
			}else{
				Time.timeScale = timeSlow;
			}
		});

		StartCoroutine(DestroyGameObjectAfterDelay(totalTime, tiltToCollectAnimation.gameObject));
		
	}

	#endregion

	IEnumerator DestroyGameObjectAfterDelay(float delay, GameObject target){
		// Waits in real seconds because Time.timeScale is lowered while the hint plays; a scaled
		// wait of totalTime would outlast the slow-down.
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(delay));
		Destroy(target);
	}
}
