/*
 * Brings the shape back from the moon after a coin rush: a facade of the round's current shape
 * falls from dropHeight above the landing point onto the platform, then is removed and the callback
 * hands over to the round's own shape (the reverse of KACoinRushTransitionManager's launch).
 */
using UnityEngine;

public class KAMoonGameTransitionManager : MonoBehaviour {
	public float shapeDropDuration = 1f;
	public float dropHeight = 20f;
	public Vector3 landingPosition = new Vector3(0f, -0.5f, -2.1f);

	public void TriggerTransition(Callback onComplete) {
		CHShape shape;
		var facadeObject = CHGameManager.Ball.CurrentShape.CreateFacade(out shape);
		shape.SetEmotion(CHMonsterEmotion.Default);
		shape.shapeEyes.SetEyesVisible(true);

		var facadeTransform = facadeObject.transform;
		var startPosition = landingPosition + Vector3.up * dropHeight;
		facadeTransform.position = startPosition;
		facadeTransform.rotation = Quaternion.Euler(0, 45, 0);

		new DORVEZATimer(shapeDropDuration, t => {
			Destroy(facadeObject);
			if (onComplete != null) {
				onComplete();
			}
		}, t => {
			facadeTransform.position = DORVEZAMath.Lerp(startPosition, landingPosition, DORVEZAEase.QuadIn(t.Progress));
		});
	}
}
