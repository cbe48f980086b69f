using UnityEngine;
using DORVEZA.Extensions.Touch_;

public class KASwipePlatform : MonoBehaviour {

	private bool inputDown;
	private float inputDownX = 0.5f;

	// The value of the platform the user is trying to set
	private float targetRotation;

	// When in motion, this is where the platform started its momentum motion
	private float startRotation;

	// When in motion, this is the starting spin value
	private float spinStartPower;

	// When in motion, this is the current spin value
	private float spinPower;

	// Base spin value, 360 would be once per second
	private float spinPerSecond = 360 * 1.5f;

	// Current platform angle around the y axis
	float PlatformAngle {
		get {
			return transform.localRotation.eulerAngles.y;
		}
		set {
			transform.localRotation = Quaternion.Euler(0, value, 0);
		}
	}

	// Value from 0 .. 1 for currently active spin momentum
	float SpinProgress {
		get {
			if (spinStartPower == 0 || spinPower == 0) {
				return 0;
			}
			return 1 - (spinPower / spinStartPower);
		}
	}

	// Value from 0 .. 1 for currently active spin momentum with an ease applied
	float EasedSpinProgress {
		get {
			return DORVEZAEase.BackOut(SpinProgress);
		}
	}
	
	void Update () {
		if (Input.touchCount > 0) {
			var touch = Input.GetTouch(0);
			// Setup on press down
			if (!inputDown) {
				inputDownX = touch.position.x / Screen.width;
				inputDown = true;
			}
			// Calculate on press up
			else if (!touch.IsActive()) {
				// How far did the user swipe, expressed as a percent of the screen width
				// Centered around 0 representing no swipe
				float swipeDistance = (touch.position.x / Screen.width) - inputDownX;
				DORVEZADebug.Log("Raw:", swipeDistance, "Snapped:", DORVEZAMath.RoundTo(swipeDistance, 0.25f));
				// Change the desired swipe to the nearest 25th as input values are minimal
				swipeDistance = DORVEZAMath.RoundTo(swipeDistance, 0.25f);
				// Snap the swipe distance to a 90 degree increment
				// Aka finger swipe across 25% of the screen would be 1/4 or 90 degrees
				spinStartPower = spinPower = DORVEZAMath.RoundTo(swipeDistance * 360, 90);
				startRotation = PlatformAngle;
				targetRotation = PlatformAngle - spinPower;
				Debug.Log("Spin Power:" + spinPower);
				inputDown = false;
			}
		}
		// Update spin momentum
		if (spinPower != 0.0f) {
			var originalPower = spinPower;
			spinPower = Mathf.MoveTowards(spinPower, 0, spinPerSecond * Time.deltaTime);
			var deltaPower = originalPower - spinPower;
			PlatformAngle -= deltaPower;
		}
	}

}
