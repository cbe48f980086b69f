/*
 * Drives one colored piece of a CHPlatform between raised and fallen states, with visual feedback
 * while raised. SetRaised and Rise switch the state, borrowing a per-color animator from a pool
 * for the fall or rise. The completion callbacks return that animator to its pool and notify the
 * platform. While raised, Update fades a hit flash, eases a shader highlight toward its target
 * with a one-time light-up sound, and holds the piece at the height the platform reports. Start
 * must run before Reset, Fall or the highlight calls, since they use the material it caches.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DORVEZA.Extensions.Transform_;

public class CHPlatformPiece : CHPiece
{
	public KALavaHole lavaHole;
	public ParticleSystem lavaSpinEffect;
	private bool activePiece;
	private bool destroyed;
	
	private Color originalColor = Color.white;
	private Color flashColor = Color.white;
	
	private CHPlatform platform;
	
	private float flashTimer;
	private float flashDuration = 0.3f;
	
	private float perfectAmount;
	private float targetPerfectAmount;
	
	private bool raised = true;
	private Material material;
	
	private float punchPlatformTimer = 0f;
	private float punchPlatformYOffset = -0.5f;
	private float punchPlatformDuration = 0.3f;
	private float enableLavaCoverDelay = 0.9f;
	
	private bool soundPlayed;
	
	#region Properties
	public bool IsActivePiece
		{get {return this.activePiece;}}
	#endregion
	#region Hide on Lava Cover
	private bool hideOnLavaCoverEnable = false;
	#endregion
	public float FlashProgress
		{get {return Mathf.Clamp01(flashTimer/flashDuration);}}
	public bool IsRaised
		{get {return raised;}}
	
	private Renderer _renderer;
	/// <summary>
	/// Cached lookup that hides the inherited Component member; the first read calls GetComponent
	/// and later reads reuse the result.
	/// </summary>
	public new Renderer renderer
	{
		get
		{
			if(_renderer == null)
				_renderer = GetComponent<Renderer>();
			return _renderer;
		}
	}
	
	private Collider _collider;
	public new Collider collider
	{
		get
		{
			if(_collider == null)
				_collider = GetComponent<Collider>();
			return _collider;
		}
	}
	
	public Color PieceColor {get {return originalColor;}}
	#region Perfect
	public float TargetPerfectAmount
	{
		get {return targetPerfectAmount;}
		set {targetPerfectAmount = Mathf.Clamp01(value);}
	}
	
	public bool HasLavaHole
		{get {return lavaHole != null;}}
	
	private float PunchPlatformAnimationProgress
		{get {return Mathf.Clamp01(punchPlatformTimer/punchPlatformDuration);}}
		
	private static int? _shaderPerfectAmountNameID;
	/// <summary>
	/// Shader property ID resolved on first use and then shared by all pieces through the static
	/// field.
	/// </summary>
	private static int shaderPerfectAmountNameID
	{
		get
		{
			return _shaderPerfectAmountNameID ?? (_shaderPerfectAmountNameID = Shader.PropertyToID("_PerfectAmount")).Value;
		}
	}
	
	private KAPlatformPieceAnimator pieceAnimator;
	
	#endregion
	
	private void Start()
	{
		// Reading renderer.material gives this renderer its own material instance, so color and
		// highlight changes affect only this piece.
		material = renderer.material;
		originalColor = material.color;
	}
	
	public void Reset()
	{
		SetPerfectHighlightAmount(0f);
		material.color = originalColor;
		destroyed = false;
		raised = true;
		renderer.enabled = true;
		SetVisible(true);
		
		hideOnLavaCoverEnable = false;
		lavaSpinEffect.enableEmission = true;
	}
	
	public void SetActivePiece(bool isActive)
	{
		if(activePiece != isActive)
		{
			activePiece = isActive;
		}
	}
	
	public void SetRaised(bool isRaised)
	{
		// Lowering goes through Fall here; raising is left to Rise, which checks IsRaised again
		// itself.
		if(raised != isRaised)
		{
			if(!isRaised)
			{
				raised = isRaised;
				Fall();
			}
			else
			{
				Rise();
			}
		}
	}
	
	public void SetPlatform(CHPlatform newPlatform)
	{
		platform = newPlatform;
	}
	
	private void Fall()
	{
		CHGameManager.TriggerOnPlatformPieceLost();
		KASoundManager.Play(KASoundEvent.Lose_Platform, null);
		
		// Stops any iTween animation on this object before the piece is hidden.
		iTween.Stop(this.gameObject);
		
		TargetPerfectAmount = 0;
		targetPerfectAmount = 0;
		// Written directly rather than through SetPerfectHighlightAmount, so no light-up sound
		// logic runs.
		SetPerfectAmount(0);
		destroyed = true;
		material.color = originalColor;
		renderer.enabled = false;
		lavaSpinEffect.enableEmission = false;
		raised = false;
		RunFallAnimation();
		platform.OnPieceDestroyed(this);
	}
	
	private void RunFallAnimation()
	{
		pieceAnimator = GetPieceAnimator();
		pieceAnimator.Fall();
		
		if(HasLavaHole)
		{
			lavaHole.SetVisible(true);
		}
		
	}
	
	public void Rise()
	{
		if(!IsRaised)
		{
			pieceAnimator = GetPieceAnimator();
			
			// With no pooled animator for this color, the piece is shown at once with no rise
			// animation.
			if(pieceAnimator != null)
			{
				pieceAnimator.Rise();
				
				ParticleSystem riseEffect = PrefabManager.platformRevivalEffectPool.GetInstance(transform.position, transform.rotation);
				if(riseEffect == null)
				{
					Debug.LogError("Revive Effect missing");
				}
			}
			else
			{
				Debug.Log("no pieceAnimator");
				renderer.enabled = true;
			}
			
			raised = true;
			destroyed = false;
			
			platform.OnPieceRevived(this);
			CHGameManager.OnPlatformPieceRevived(this);
		}
		else
		{
			Debug.Log("Already raised");
		}
	}
	
	public void OnRiseComplete()
	{
		renderer.enabled = true;
		
		lavaSpinEffect.enableEmission = true;
		
		// Returns the borrowed animator to its pool; clearing the field makes the next
		// GetPieceAnimator fetch a fresh instance.
		PrefabPool.Destroy(pieceAnimator);
		pieceAnimator = null;
		
		platform.OnPieceRevived(this);
	}
	
	public void OnFallComplete()
	{
		renderer.enabled = false;
		
		lavaSpinEffect.enableEmission = false;
		
		PrefabPool.Destroy(pieceAnimator);
		pieceAnimator = null;
		
		platform.OnPieceDestroyed(this);
	}
	
	void OnDrawGizmos() {
		
		if(activePiece)
		{
			Gizmos.color = Color.white;
			Gizmos.DrawCube(transform.position + Vector3.up, Vector3.one * 0.3f);
		}
	}
	
	public void OnCollide()
	{
		// Hits on a lowered or destroyed piece are ignored.
		if(!raised || destroyed) return;
		
		Flash();
		
		punchPlatformTimer = punchPlatformDuration;
		StartCoroutine(OnCollideAnimationLoop());
	}
	
	private IEnumerator OnCollideAnimationLoop()
	{
		while(punchPlatformTimer > 0)
		{
			punchPlatformTimer -= Time.deltaTime;
			OnCollideAnimationProcess(PunchPlatformAnimationProgress);
			// Waits roughly one frame before each step, so the timer counts down in real frame
			// time.
			yield return new WaitForSeconds(Time.deltaTime);
		}
		OnCollideAnimationProcess(0);
	}
	
	private void OnCollideAnimationProcess(float progress)
	{
		// Progress runs from 1 at the hit down to 0 over punchPlatformDuration, so the piece
		// starts 0.5 below the platform's dip height and rises back to it; Update leaves the
		// height alone while the timer is above zero.
		transform.SetY(progress * punchPlatformYOffset + platform.GetPlatformPieceDip(this), true);
	}
	
	public void Flash()
	{
		flashTimer = flashDuration;
	}
	
	private void Update()
	{
		if(raised)
		{
			if(flashTimer > 0)
			{
				flashTimer = Mathf.Max(0, flashTimer - Time.deltaTime);
			}
			// FlashProgress is 1 right after Flash and falls to 0 over flashDuration, blending the
			// color back to the original.
			material.color = Color.Lerp(originalColor, flashColor, FlashProgress);
			
			if(perfectAmount != targetPerfectAmount)
			{
				// Moves 3 units per real-time second, so going from 0 to 1 takes about a third of
				// a second whatever the time scale, but it freezes while timeScale is 0.
				perfectAmount = Mathf.MoveTowards(perfectAmount, targetPerfectAmount, (Time.timeScale > 0 ? Time.unscaledDeltaTime*3 : 0));
				SetPerfectHighlightAmount(perfectAmount);
			}
			
			if(punchPlatformTimer <= 0 && platform != null)
			{
				transform.SetY(platform.GetPlatformPieceDip(this), true);
			}
		}
		
	}
	
	public void ResetPerfectHighlight()
	{
		targetPerfectAmount = 0;
		SetPerfectHighlightAmount(0f);
	}
	
	private void SetPerfectHighlightAmount(float progress01)
	{
		SetPerfectAmount(progress01);
		
		// The light-up sound plays once as the highlight nears full, and is re-armed only after
		// the highlight drops to 0.01 or below.
		if(!soundPlayed && progress01 >= 0.99f)
		{
			// Platform_Stop marks a type with no light-up sound, so types outside the four colors
			// play nothing.
			KASoundEvent kaSoundEvent = KASoundEvent.Platform_Stop;
			switch(type)
			{
				case(CHMatchType.Green):
					kaSoundEvent = KASoundEvent.Platform_LightUp_Green;
					break;
				case(CHMatchType.Blue):
					kaSoundEvent = KASoundEvent.Platform_LightUp_Blue;
					break;
				case(CHMatchType.Yellow):
					kaSoundEvent = KASoundEvent.Platform_LightUp_Yellow;
					break;
				case(CHMatchType.Red):
					kaSoundEvent = KASoundEvent.Platform_LightUp_Red;
					break;
			}
			if(kaSoundEvent != KASoundEvent.Platform_Stop)
			{
				soundPlayed = true;
				KASoundManager.Play(kaSoundEvent, null);
			}
		}
		else if(soundPlayed && progress01 <= 0.01f)
		{
			soundPlayed = false;
		}
	}
	
	private void SetPerfectAmount(float progress01)
	{
		material.SetFloat(shaderPerfectAmountNameID, progress01);
	}
	
	public override void SetVisible(bool visible)
	{
		renderer.enabled = visible;
	}
	
	public void SetLavaHole(bool? left = null, bool? right = null)
	{
		if(HasLavaHole)
		{
			lavaHole.SetSidesVisible(left, right);
		}
	}
	
	private KAPlatformPieceAnimator GetPieceAnimator()
	{
		if(pieceAnimator == null)
		{
			pieceAnimator = GetAnimatorPrefab();
		}
		
		if(pieceAnimator != null)
		{
			// Placed under the same parent with the piece's local pose, so the animation plays
			// where the piece sits.
			pieceAnimator.transform.parent = transform.parent;
			pieceAnimator.transform.localPosition = transform.localPosition;
			pieceAnimator.transform.localRotation = transform.localRotation;
			
			pieceAnimator.SetPlatform(platform);
			pieceAnimator.SetPlatformPiece(this);
		}
		
		return pieceAnimator;
	}
	
	public KAPlatformPieceAnimator GetAnimatorPrefab()
	{
		PrefabPool<KAPlatformPieceAnimator> pool = GetAnimatorPrefabPool();
		if(pool != null)
			return pool.GetInstance(transform.position, transform.rotation);
		return null;
	}
	
	private PrefabPool<KAPlatformPieceAnimator> GetAnimatorPrefabPool()
	{
		switch(type)
		{
		case(CHMatchType.Red):
			return PrefabManager.PieceAnimator_RedPool;
		case(CHMatchType.Green):
			return PrefabManager.PieceAnimator_GreenPool;
		case(CHMatchType.Blue):
			return PrefabManager.PieceAnimator_BluePool;
		case(CHMatchType.Yellow):
			return PrefabManager.PieceAnimator_YellowPool;
		// Other types have no animator pool, so GetAnimatorPrefab returns null for them.
		default:
			return null;
		}
	}
	
}
