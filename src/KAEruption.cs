/*
 * The game-over eruption that throws the dead shape at the screen. AddTransformToDeadShapeLaunch
 * hangs the shape on the launch rig (deadShapeLaunch), which flies by launchOffset over
 * launchDuration; when it arrives, shapeLaunchAnimation.HitScreen shakes the camera, and
 * removeDelay seconds later the shape is destroyed and the rig goes back to where it started.
 */
using UnityEngine;

public class KAEruption : MonoBehaviour {

	public Transform deadShapeLaunch;
	public KAEruptionShapeLaunchAnimation shapeLaunchAnimation;

	public Vector3 launchOffset = new Vector3(15f, 8f, -15f);
	public float launchDuration = 0.8f;
	public float removeDelay = 1.5f;

	DORVEZATimer launchTimer;
	Transform launchedShape;

	Vector3 restPosition;
	bool hasRestPosition;

	void Awake() {
		StoreRestPosition();
	}

	void StoreRestPosition() {
		if (!hasRestPosition) {
			restPosition = deadShapeLaunch.localPosition;
			hasRestPosition = true;
		}
	}

	public void AddTransformToDeadShapeLaunch(Transform shapeTransform) {
		StoreRestPosition();
		RemoveLaunchedShape();

		deadShapeLaunch.localPosition = restPosition;
		shapeTransform.parent = deadShapeLaunch;
		launchedShape = shapeTransform;

		Vector3 endPosition = restPosition + launchOffset;

		DORVEZATimer.Reuse(ref launchTimer, launchDuration, (t) => {
			deadShapeLaunch.localPosition = endPosition;
			shapeLaunchAnimation.HitScreen();

			launchTimer = new DORVEZATimer(removeDelay, (removeTimer) => {
				RemoveLaunchedShape();
			});
		}, (t) => {
			deadShapeLaunch.localPosition = Vector3.LerpUnclamped(restPosition, endPosition, DORVEZAEase.QuadIn(t.Progress));
		});
	}

	void RemoveLaunchedShape() {
		if (launchTimer != null) {
			launchTimer.Invalidate();
			launchTimer = null;
		}

		if (launchedShape != null) {
			Destroy(launchedShape.gameObject);
			launchedShape = null;
		}

		deadShapeLaunch.localPosition = restPosition;
	}
}
