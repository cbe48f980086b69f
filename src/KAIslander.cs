/*
 * Makes an object hop around its starting point in bursts. After a random first wait, each
 * sequence performs jumpCount jumps to random points within moveRadius on the XZ plane, arcing up
 * by jumpHeight and squashing the scale during the arc. It then rests for jumpInterval and starts
 * again.
 */
using UnityEngine;
using System.Collections;

public class KAIslander : MonoBehaviour 
{
	public int jumpCount = 3;		// The number of jumps to attempt before resting
	public float jumpDuration = 1f; // the duration of a single jump
	public float jumpInterval = 4f; // the time between sequences of jumps
	public float jumpHeight = 1f;
	public float jumpScaleX = 0.9f;
	public float jumpScaleY = 1.1f;
	public float maxJumpDistance = 1f;
	public float moveRadius = 1f;

	Vector3 startPosition = Vector3.zero;
	Vector3 jumpStartPosition = Vector3.zero;
	Vector3 targetPosition = Vector3.zero;
	Vector3 currentPosition = Vector3.zero;
	Vector3 currentScale = Vector3.one;

	float JumpProgress { get { return jumpTimer / jumpDuration; } }
	bool ShouldKeepJumping { get { return jumpCounter < jumpCount; } }

	int jumpCounter;
	float jumpTimer;
	
	void Start()
	{
		startPosition = transform.position;
		targetPosition = currentPosition = jumpStartPosition = startPosition;
		
		// A random first delay between 0 and jumpInterval staggers several islanders so they don't
		// hop in step.
		Rest(Random.value * jumpInterval);
	}

	void JumpSequence()
	{
		jumpCounter = 0;

		Jump();
	}
	
	void Jump()
	{
		jumpTimer = 0.0f;
		jumpCounter++;
		// Each jump starts from where the previous one aimed, so the hops join up.
		jumpStartPosition = targetPosition;
		Vector3 tp = GetNewTargetPosition();
		targetPosition = GetNewTargetPosition();
		
		StartCoroutine(JumpAnimation());
	}

	IEnumerator JumpAnimation()
	{
		while(JumpProgress < 1.0f)
		{
			jumpTimer += Time.deltaTime;
			// Progress can pass 1 on the last frame; Vector3.Lerp clamps it, so the position lands
			// on the target.
			currentPosition = Vector3.Lerp(jumpStartPosition, targetPosition, JumpProgress);
			float jumpArc = DORVEZAMathUtil.GetJumpArc(JumpProgress, 1.0f);
			currentPosition.y += jumpArc * jumpHeight;
			currentScale.x = Mathf.Lerp(1.0f, jumpScaleX, jumpArc);
			currentScale.y = Mathf.Lerp(1.0f, jumpScaleY, jumpArc);
			transform.localScale = currentScale;
			transform.position = currentPosition;
			yield return new WaitForSeconds(Time.deltaTime);
		}

		if(ShouldKeepJumping) { Jump(); }
		else { Rest(); }
	}
	
	void Rest(float? duration = null)
	{
		float interval = jumpInterval;
		if (duration != null)
		{
			interval = duration.Value;
		}
		
		StartCoroutine(JumpWithDelay(interval));
	}
	
	IEnumerator JumpWithDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		JumpSequence();
	}
	
	Vector3 GetNewTargetPosition()
	{
		// Targets are picked around startPosition rather than the current spot, so the islander
		// never strays farther than moveRadius; the height keeps the start's y.
		Vector3 result = startPosition;
		Vector2 inside = Random.insideUnitCircle * moveRadius;
		result.x += inside.x;
		result.z += inside.y;

		return result;
	}
}
