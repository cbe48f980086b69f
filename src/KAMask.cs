/*
 * Drives a collected mask through its power-up sequence. When the moving collectable is touched,
 * OnCollect attaches the mask to the ball's shape, disables input and scales time; once that
 * completes, OnEquipped plays a shrink-and-wobble, lights the eyes and flies a respawn effect to a
 * fallen platform piece. On arrival the piece rises, the mask spins away, and DestroyMask hides
 * it, restores input and time, then reports completion to the game manager. The static isEquipped
 * flag is shared by every mask instance and is set from collection until DestroyMask.
 */
using System;
using UnityEngine;

public class KAMask : MonoBehaviour
{	
	public KAMaskEyeEffect eyeLeft;
	public KAMaskEyeEffect eyeRight;
	public RendererSet rendererSet;
	
	private CHShape parentShape;
	private Transform parentTransform;
	private DORVEZATimer equipMaskTimer;
	private DORVEZATimer respawnEffectTimer;

	private static bool isEquipped = false;
	public static bool IsEquipped {
		get { return isEquipped; }
	}

	void Awake ()
	{	
		SetParentTransform(transform.parent);

		// Subscribed here and removed in OnDestroy, so a mask still in play is reset and returned
		// to its pool when the game quits.
		CHGameManager.OnPreGameQuit += HandleOnPreGameQuit;
	}

	void OnDestroy ()
	{
		CHGameManager.OnPreGameQuit -= HandleOnPreGameQuit;
	}

	public void SetParentTransform(Transform newParentTransform)
	{
		parentTransform = newParentTransform;
	}
///
/// Spawn / Despawn
///
	
	public void OnSpawn()
	{
		SetRenderers(true);
		
		parentShape = null;

		// Spawns at 1.5 times unit scale; OnEquipped later shrinks it to 80% of its current scale,
		// so from 1.5 to 1.2.
		transform.localScale = Vector3.one * 1.5f;
	}
	
	public void OnDespawn()
	{
		parentShape = null;
		SetEyesEnabled(false);
	}

	public void SetRenderers(bool isEnabled)
	{
		rendererSet.SetEnabled(isEnabled);
	}

	public void SetEyesEnabled(bool isEnabled)
	{
		eyeLeft.SetEnabled(isEnabled);
		eyeRight.SetEnabled(isEnabled);
	}

///
/// Events
///

	public void OnCollect(CHShape collectShape)
	{
		Debug.Log("OnCollect " + collectShape);
		
		if(!collectShape.IsFireball)
		{
			CHGameManager.OnMaskCollected();

			isEquipped = true;
			
			collectShape.AttachMask(this);

			parentShape = collectShape;
			
			CHGameManager.SetGameInputDisabled(true);
			
			// OnEquipped runs only from this completion callback, so the equip sequence waits for
			// the time scaling to finish.
			DORVEZATimeFlow.ScaleTime(0.5f, 0, null, () => {
				
				Debug.Log ("Scale time complete -> on equipped");
				
				OnEquipped();
			});
		}
		else // happens when mask + fireball collide where after 2nd hit is mask
		{
			Debug.LogError ("Mask picked up by fireball, error!");
		}
	}
	
	public void OnEquipped()
	{
		Quaternion initialRotation = Quaternion.identity;

		// Fallback for reaching OnEquipped without OnCollect having set the shape: the mask's
		// parent is taken to be the shape it was attached to.
		if(parentShape == null)
		{
			Debug.LogError ("parentShape is null!");

			parentShape = transform.parent.gameObject.GetComponent<CHShape>();

			if(parentShape == null)
			{
				Debug.LogError ("Mask transform.parent isn't CHSHAPE!");
			}
		}

		if(parentShape != null)
		{
			initialRotation = parentShape.transform.localRotation;
		}

		float initialScale = transform.localScale.x;

		KASoundManager.Play(KASoundEvent.MaskCollect);
		
		KAMaskRespawnEffect respawnEffect = PrefabManager.maskRespawnEffectPool.GetInstance(transform.position + Vector3.forward * - 2.5f);
		
		// 0.4 s punch. On each tick the shape tilts by up to 10 degrees on x and z around a fixed
		// 45 degrees on y, and the mask scale eases down by a fifth; the other callback restores
		// the shape's starting rotation and sets the final scale.
		DORVEZATimer.Reuse(ref equipMaskTimer, 0.4f, 
		                                (timer) => {
			
			parentShape.transform.localRotation = initialRotation;
			
			transform.localScale = Vector3.one * 0.8f * initialScale;

			if(respawnEffect != null)
			{
				respawnEffect.Close();
			}
		}, 
		                                (timer) => {
			
			float punchAngle = DORVEZAEase.PunchHardOut(timer.Progress) * 10;
			
			parentShape.transform.localRotation = Quaternion.Euler(punchAngle, 45, punchAngle);
			
			transform.localScale = Vector3.one * Mathf.Lerp(initialScale, initialScale * 0.8f, DORVEZAEase.QuadIn(timer.Progress));
		});
		
		Debug.Log ("equip - " + equipMaskTimer);
		
		SetEyesEnabled(true);

		CHPlatformPiece fallenPlatformPiece = CHGameManager.Platform.GetRandomFallenPlatformPiece();

		// With no fallen piece available, the piece that matches the ball's current shape type
		// becomes the revive target instead.
		if(fallenPlatformPiece == null)
		{
			Debug.LogError ("Fallen platform piece is null! - FIX FIX FIX");

			fallenPlatformPiece = CHGameManager.Platform.GetPieceWithType(CHGameManager.Ball.CurrentShape.type);
		}

		Vector3 respawnEffectPosition = respawnEffect.transform.position;

		float respawnEffectDuration = 2.4f;

		// The piece turns to the front over the same 2.4 s the effect takes to fly there, so both
		// finish together.
		CHGameManager.Platform.RotatePieceToFront(CHGameManager.Ball.CurrentShape.type, respawnEffectDuration);

		bool spawnedReviveCompleteEffect = false;

		DORVEZATimer.Reuse(ref respawnEffectTimer, respawnEffectDuration, 
		(timer) => {
			
			respawnEffect.transform.position = fallenPlatformPiece.transform.position + Vector3.up * 1.8f;

			// respawn effect complete
			OnRespawnEffectComplete(respawnEffect, fallenPlatformPiece);
			
		}, 
		(timer) => {
			
			respawnEffect.transform.position = Vector3.Lerp(respawnEffectPosition, 
			                                                fallenPlatformPiece.transform.position + Vector3.up * 1.8f, DORVEZAEase.QuadInOut(timer.Progress));
			
			// The flag makes the completion burst spawn only once, at 90% of the flight, instead
			// of on every later tick.
			if(!spawnedReviveCompleteEffect && timer.Progress > 0.9f)
			{
				spawnedReviveCompleteEffect = true;
				
				PrefabManager.maskRespawnCompleteEffectPool.GetInstance(respawnEffect.transform.position);
			}
		},
		true
		);
	}

	private void OnRespawnEffectComplete(KAMaskRespawnEffect respawnEffect, CHPlatformPiece revivePiece)
	{
		Debug.LogFormat(revivePiece.gameObject, "OnRespawnEffectComplete - Reviving {0}", revivePiece.name);
		
		revivePiece.Rise();

		PrefabPool.Destroy(respawnEffect);
		
		Transform newParent = transform.parent;
		
		// Unparented so the fly-off moves in world space instead of following the shape.
		transform.parent = null;
		
		SetEyesEnabled(false);

		Vector3 maskStartPosition = this.transform.position;
		// Moves by (-2.7, 3, -2) while rolling one full turn backwards around x over 0.3 s.
		Vector3 maskEndPosition = maskStartPosition + new Vector3(-2.7f, 3, -2);

		Vector3 maskStartRotation = transform.rotation.eulerAngles;
		Vector3 maskEndRotation = maskStartRotation + new Vector3(-360, 0, 0);
		
		DORVEZATimer.Reuse(ref equipMaskTimer, 0.3f, 
		(timer) => {
			transform.position = maskEndPosition;

			DestroyMask(parentTransform);
		}, 
		(timer) => {

			transform.position = Vector3.Lerp(maskStartPosition, maskEndPosition, timer.Progress);
			
			this.transform.rotation = Quaternion.Euler(Vector3.Lerp(maskStartRotation, maskEndRotation, DORVEZAEase.QuadInOut(timer.Progress)));
		},
		true);
	}

	private void DestroyMask(Transform newParent)
	{
		SetRenderers(false);

		// The mask goes back under the stored parent at its local origin, so the explode effect
		// below spawns at that parent's position.
		if(newParent != null)
		{
			Debug.Log("Back with parent, " + newParent);
			
			ResetMaskTransform(newParent);
		}
		
		isEquipped = false;

		// spawn eye beam impact
		KAMaskEyeEffect maskExplodeEffect = PrefabManager.maskExplodeEffectPool.GetInstance(transform.position);

		maskExplodeEffect.SetEnabled(true);

		// The explode effect goes back to its pool after half a second.
		PrefabPool.Destroy(maskExplodeEffect, 0.5f);

		CHGameManager.SetGameInputDisabled(false);

		DORVEZATimeFlow.DORVEZATimeFlowCallback onTimeResumed = () => {
			OnMaskUseComplete();
		};

		// non-blocking - resume timescale after 1 second while mask effect works
		DORVEZATimeFlow.ScaleTime(1f, 1, null, onTimeResumed, true);
	}
	
	public void ResetMaskTransform(Transform newParent)
	{
		transform.parent = newParent;
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.Euler(0, 180, 0);
	}
	
	private void OnMaskUseComplete()
	{
		OnDespawn();
		
		KAMovingCollectable.ReattachMask();

		CHGameManager.OnMaskUseComplete();
	}

	private void HandleOnPreGameQuit()
	{
		OnDespawn();

		KAMovingCollectable.ReattachMask();

		KAMovingCollectable.ReturnToPool();
	}
}
