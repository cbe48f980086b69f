using UnityEngine;
using System;
using System.Collections.Generic;

public class CHBounceShape : CHMonoBehaviour
{
	private int currentShapeIndex = 0, consecutiveFireballCounter = 0;
	public List<CHShape> shapes = new List<CHShape>();
	
	private KABounceShapeInputController _inputController;
	
	/// <summary>
	/// Gets the input Controller for this bounce shape. Only for Built-In Input.
	/// </summary>
	public KABounceShapeInputController inputController
	{
		get
		{
			if (_inputController == null)
			{
				_inputController = GetComponent<KABounceShapeInputController>();
			}

			return _inputController;
		}
	}
	
	IBounceShapeControl customController;
	
	/// <summary>
	/// Gets the controller; or if there is a custom controller, gets that instead.
	/// </summary>
	/// <value>
	/// The controller.
	/// </value>
	public IBounceShapeControl controller
	{
		get
		{
			return (customController != null) ? customController : inputController;
		}
	}
	
	CHPlatform platform;
	IBounceShapeEventResponder eventResponder;
	public CHShadowProjector shadowProjector;
	public RingParticleEmitter smokeRingEmitter;
	public StoneParticleEmissionController stoneParticleEmitter;
	public ParticleSystem lavaSplashParticleSystem;
	public GameObject speedOrb;
	public KABounceShapeAnimator bounceShapeAnimator;
	private bool hasFireballAppeared = false, shield = false, perfectBeforeFireball = false;
	private int friendlyShapeCount = 4, consecutiveFireballMax = 2;
	private DORVEZATimer maskRotationResetTimer;
	
	//can the ball go through fireballs without dying?
	private bool canBeKilled = true;
	
	private bool HasShield
	{
		get
		{
			return shield;
		}
	}
	
	// Responsible for updating the ball's position and preforming bounce checks
	private bool shouldUpdatePosition = true;

	void Awake()
	{
		controller.Setup(this);
		
		controller.Disable();

		int i = 0;
		foreach (CHShape shape in shapes)
		{
			shape.Setup();
			shape.SetPieceIndex(i++);
			shape.SetVisible(false);
			shape.SetBounceShape(this);
		}
		
		CHGameManager.OnMaskCollect += HandleOnMaskCollect;
		CHGameManager.OnGameEnd += HandleOnGameEnd;
	}

	private void HandleOnGameEnd()
	{
		shouldUpdatePosition = false;
		bounceShapeAnimator.StopAnimation();
		transform.localPosition = inputController.BallRestPosition;
		bounceShapeAnimator.transform.localRotation = transform.localRotation = Quaternion.identity;
	}

	private void OnDestroy()
	{
		CHGameManager.OnMaskCollect -= HandleOnMaskCollect;
		CHGameManager.OnGameEnd -= HandleOnGameEnd;
	}

	private void HandleOnMaskCollect()
	{
		Transform bounceShapeAnimatorTransform = bounceShapeAnimator.transform;
		Quaternion startRotation = bounceShapeAnimatorTransform.rotation;
		bounceShapeAnimator.StopAnimation();
		bounceShapeAnimatorTransform.rotation = startRotation;

		Action<DORVEZATimer> slerpAction = (t) => 
		{
			bounceShapeAnimatorTransform.rotation = Quaternion.Lerp(startRotation, Quaternion.identity, DORVEZAEase.QuadInOut(t.Progress));
		};

		DORVEZATimer.Reuse(ref maskRotationResetTimer, 0.4f, (t) => 
		{
			bounceShapeAnimatorTransform.rotation = Quaternion.identity;
		}, slerpAction);
	}
	
	/// <summary>
	/// Sets the controller. Call it afterwards to disable the existing controller. (only one controller can run at a time)
	/// </summary>
	/// <param name="customController">Custom controller.</param>
	public void SetController(IBounceShapeControl customController)
	{
		this.customController = customController;
	}

	/// <summary>
	/// Resets the ball.
	/// </summary>
	public void Reset()
	{
		Debug.Log("Ball reset");

		// Set all the controllers back to normal
		foreach (CHShape shape in shapes)
		{
			shape.SetAlive(true);
			shape.SetVisible(false);
			shape.SetEmotion(CHMonsterEmotion.Default, false);
			shape.SetZombie(false);
		}
		gameObject.SetActive(true);
		controller.Reset();
		canBeKilled = true;
		shouldUpdatePosition = true;
	}

	// Debug function to set the frontmost texture on the bouncy shape (to the proper shape)
	public void SetShape(CHMatchType type)
	{
		foreach (CHShape shape in shapes)
		{
			if (shape.type == type)
			{
				shape.SetVisible(true);
				currentShapeIndex = shape.pieceIndex;
				break;
			}
		}
	}
	
	public CHShape GetShapeWithType(CHMatchType type)
	{
		foreach (CHShape shape in shapes)
		{
			if (shape.type == type)
			{
				return shape;
			}
		}
		
		return null;
	}

	// Sets the platform to the ball. Used mainly for determining 
	// on bounce checks. This is used to query the current platform piece.
	public void SetPlatform(CHPlatform newPlatform)
	{
		platform = newPlatform;
	}
	
	// Assigns the event responder
	public void SetEventResponder(IBounceShapeEventResponder newEventResponder)
	{
		eventResponder = newEventResponder;
	}
	
	//this sets bool can be killed to false
	public void StopDeath()
	{
		Debug.Log("<b><color=#ffffffff>STOP BALL DEATH - IT IS INVINCIBLE!</color></b>");
		canBeKilled = false;
	}
	
	//this is called at the end of the tutorial when we want to turn back on ball death after ending tutorial once
	public void SetCanBeKilled(bool isKillable)
	{
		canBeKilled = isKillable;
	}

	private void Update()
	{
		if (shouldUpdatePosition)
			UpdatePosition();
	}

	// Updates the ball's position and preforms bounce and lava checks
	private void UpdatePosition()
	{
		if (!controller.DidBounce && controller.DidTransitionY(-4f))
		{
			// The ball hit the lava. Fade the shapes out.
			controller.HitLava();
			platform.liquid.CollisionSplash(this.transform.position, 1f, false);

			bool isFireball = CurrentShape.IsFireball;
			
			// Custom checks for handling dying
			if (!CurrentShape.IsFireball)
			{
				if (HasShield)
				{
					DisableGodMode();
					UseShield();
				}
				else
				{
					Debug.Log("FIREBALL HIT A PLATFORM - CAN BE KILLED? " + canBeKilled);
					if (canBeKilled)
						CHGameManager.KillType(CurrentShape.type, KADeathType.HitLava, AliveShapeCount, CurrentShape.IsFireball);
				}
			}

			UpdateShapeLava();

			if (!isFireball && !CurrentShape.IsFireball)
			{
				ParticleSystem smokeTrailInstance = PrefabManager.smokeTrailEffectPool.GetInstance(transform.position, Quaternion.Euler(90f, 135f, 0f));
				if (smokeTrailInstance != null)
				{
					smokeTrailInstance.transform.parent = controller.XMovementBounds;
					smokeTrailInstance.transform.localPosition += Vector3.up * -0.5f;
					smokeTrailInstance.Play();
				}
				else
				{
					Debug.LogError("Missing smoke trail object");
				}

				bounceShapeAnimator.PlayAnimationWithName((DORVEZARandom.FiftyFifty()) ? "Spin" : "SpinReverse");
				DisableGodMode();
			}
			else if (isFireball && !CurrentShape.IsFireball)
			{
				PlayShapeAnimation();
				PlayFireballSound();
			}

			CurrentShape.OnBurn();
		}

		// Set the position of the ball
		this.transform.localPosition = controller.BallPosition;
		shadowProjector.SetHeight(1f - controller.BounceProgress);
	}

	public void PlayFireballSound()
	{
	}
	
	public void PlayShapeAnimation()
	{
		bounceShapeAnimator.PlayRandomAnimation();
	}

	public void CollideEffect(bool perfectBounce)
	{
		CollideEffect(perfectBounce, platform.CurrentPlatformPiece.type);
	}

	public void CollideEffect(bool perfectBounce, CHMatchType type)
	{
		smokeRingEmitter.Emit();
		stoneParticleEmitter.particleColor = CHGameManager.GetColor(type);
		stoneParticleEmitter.Emit();

		if (lavaSplashParticleSystem != null)
		{
			lavaSplashParticleSystem.Emit(UnityEngine.Random.Range(3, 6));
		}

		if (perfectBounce)
		{
			OmniEmitterManager.EmitWithData("PerfectBounceEffect", new Vector3(0f, -0.5f, -2.1f), Quaternion.Euler(270f, 0f, 0f));
		}
	}

	public void CollideEffectFire()
	{
		smokeRingEmitter.Emit();
		OmniEmitterManager.EmitWithData("FireballImpactEffect", new Vector3(0f, -0.5f, -2.1f), Quaternion.Euler(270f, 0f, 0f));
	}

	private void CreateCollisionEffects()
	{
		CollideEffect(controller.PerfectBounce);
	}

	private void OnCollisionIncorrectMatch(ref bool bounced)
	{
		if (eventResponder != null && !CurrentShape.IsFireball)
		{
			eventResponder.OnBounceMissed();
			DisableGodMode();
			CHGameManager.ResetPerfectBounceCount();
		}

		controller.PerfectBounce = false;

		if (!CurrentShape.IsFireball)
		{
			perfectBeforeFireball = false;
		}

		// You missed the platform
		if (platform.CurrentPlatformPiece.IsRaised)
		{
			// Failsafe for when the shapes return in the same cycle
			Debug.Log(string.Format("Hit wrong platform. AliveCount:{0}, IsFireball:{1}", AliveShapeCount, CurrentShape.IsFireball));
			// The hit counts before the kill, which may end the round and send its session.
			if (CurrentShape.IsFireball)
				CHGameManager.OnFireballCollide();
			if (canBeKilled)
				CHGameManager.KillType(platform.CurrentPlatformPiece.type, KADeathType.HitPlatform, AliveShapeCount, CurrentShape.IsFireball);

			bounced = true;
			
			// If the ball is a fireball, don't update the shape
			if (CurrentShape.IsFireball)
			{
				CollideEffectFire();
				CHGameManager.ResetPerfectBounceCount();
			}
			else
			{
				CollideEffect(false);
			}

			DisableGodMode();
			perfectBeforeFireball = false;
		}
		// Trigger the special tutorial condition - cheat our way out of death
		else if (!CurrentShape.IsFireball)
		{
			DisableGodMode();
			perfectBeforeFireball = false;
			CHGameManager.ResetPerfectBounceCount();
		}
		else
		{
			KATutorialManager.FireballHitFallenPlatform();
		}
	}
	
	// Helper function to check purely if the bounce will count towards bouncing.
	// Handles various custom collision checks. Does not preform collision checks
	// with respect to levels, especially lava.
	private bool CheckCollision()
	{
		bool bounced = false;

		// Custom Collision
		if (controller.CustomCollision)
		{
			if (controller.CustomCollisionCheck())
			{
				platform.OnBounce();
				CreateCollisionEffects();
				bounced = true;
				
				if (eventResponder != null)
				{
					eventResponder.OnBounce();
				}
			}
			else
			{
				if (platform.CurrentPlatformPiece.IsRaised)
				{
					bounced = true;
					platform.OnBounce();
					CreateCollisionEffects();
				}

				if (eventResponder != null)
				{
					eventResponder.OnBounceMissed();
				}
			}
		}
		// - GAME OVER COLLISION -
		else if (CHGameManager.IsGameOverSegueRunning())
		{
			Debug.Log("CHBounceShape[CheckCollision] - Game over bounce");
			DisableGodMode();
			CHGameManager.ResetPerfectBounceCount();

			if (eventResponder != null)
			{
				eventResponder.OnGameOverBounce();
			}
		}
		// - ON COLLIDE END: CORRECT MATCH -
		else if (DidCollideMatch())
		{
			platform.OnBounce();
			controller.PerfectBounce = platform.IsPerfectAngle();
			CHGameManager.AddBounce(controller.PerfectBounce);

			if (!CurrentShape.IsFireball)
			{
				perfectBeforeFireball = controller.PerfectBounce;
			}

			CreateCollisionEffects();
			CHGameManager.IncrementGameSpeed();

			// Event responder
			if (eventResponder != null)
			{
				eventResponder.OnBounce();
			}

			bounced = true;
		}
		// - ON COLLIDE END: INCORRECT MATCH -
		else
		{
			OnCollisionIncorrectMatch(ref bounced);
		}

		platform.OnPostBounce();

		return bounced;
	}

	private void UpdateShapeBounce()
	{
		UpdateShape();
	}

	private void UpdateShapeLava()
	{
		UpdateShape();
	}

	public void UpdateShape()
	{
		if (AliveShapeCount > 1)
		{
			float chance = CHGameManager.FireballSpawnChance(CurrentShape.IsFireball);
			
			if (KATutorialManager.ForceFireballSpawn ||
				!CHGameManager.IsGameOverSegueRunning() && 
				consecutiveFireballCounter < consecutiveFireballMax && 
				// The likelihood of spawning a friendly fireball
				DORVEZARandom.ProbabilityChance(chance)
				)
			{
				consecutiveFireballCounter++;
				UpdateShape(4);
			}
			else
			{
				consecutiveFireballCounter = 0;
				int newIndex = 0;
				int breakCounter = 0;
				do
				{
					newIndex = UnityEngine.Random.Range(0, friendlyShapeCount);
					++breakCounter;
					if (newIndex != currentShapeIndex && shapes[newIndex].IsAlive)
					{
						break;
					}
				} while(breakCounter < 50);
				
				if (breakCounter >= 50)
				{
					DORVEZADebug.Break("UpdateShape loop broke", AliveShapeCount);
				}

				UpdateShape(newIndex);
			}
		}
		else
		{
			//If there is only one shape alive, spawn this shape
			int newIndex = currentShapeIndex;
			foreach (CHShape shape in shapes)
			{
				if (shape.IsAlive)
				{
					newIndex = shape.pieceIndex;
					break;
				}
			}

			UpdateShape(newIndex);
		}

		shadowProjector.SetShape(CurrentShape);

		if (CurrentShape.IsFireball)
		{
			PlayFireballSound();
		}

		OnPostUpdateShape();
	}
	
	public void UpdateShape(CHMatchType type)
	{
		int newIndex = ((int)type) % 4;
		UpdateShape(newIndex);
		shadowProjector.SetShape(CurrentShape);
	}
	
	private void UpdateShape(int newShapeIndex)
	{
		CurrentShape.SetVisible(false);
		currentShapeIndex = newShapeIndex;
		CurrentShape.SetVisible(true);
		CurrentShape.OnImpact();
	}
	
	public void UpdateShapeRandom()
	{
		UpdateShape(UnityEngine.Random.Range(0, friendlyShapeCount));
	}

	private void OnPostUpdateShape()
	{
		SetSpeedOrb(CHGameManager.EffectSpeedOrb);

		if (!CurrentShape.IsFireball)
		{
			CurrentShape.SetGodMode(CHGameManager.EffectEyeTrails);

			if (controller.PerfectBounce)
			{
				ParticleSystem effectInstance = PrefabManager.perfectJumpEffectPool.GetInstance(transform.position);
				if (effectInstance != null)
				{
					effectInstance.transform.parent = controller.XMovementBounds;
				}
			}
		}
		else
		{
			CHGameManager.OnFireballSpawn();
			SetSpeedOrb(false);
		}

		if (eventResponder != null)
		{
			eventResponder.OnShapeUpdated(CurrentShape.type);
		}
	}

	private bool DidCollideMatch()
	{
		return CHGameManager.DoShapeAndPlatformMatch();
	}

	// Controls the bounce.
	public bool Bounce()
	{
		if (CheckCollision())
		{
			// The ball bounced. Update the index.
			DidBounce();
			// Decrement the shield if valid.
			UseShield();

			return true;
		}
		else
		{
			return false;
		}
	}

	private void DidBounce()
	{
		if (controller.AllowShapeUpdate)
		{
			UpdateShapeBounce();
		}

		if (!controller.Disabled)
		{
			bounceShapeAnimator.PlayRandomAnimation();
		}
	}

	public void RemoveShape(int index)
	{
		if (index >= 0 && index < shapes.Count)
		{
			shapes[index].SetAlive(false);
		}
		else
		{
			throw new System.IndexOutOfRangeException("RemoveShape index out of bounds");
		}
	}

	public void OnShapeKilled(CHShape shape)
	{
		if (AliveShapeCount <= 1)
		{
			CHGameManager.TriggerGameOverSegue();
		}
		else
		{
			CHGameManager.SlowGameSpeed();
		}

		CHGameManager.OnShapeKilled(shape);
		DisableGodMode();
		KASoundManager.Play(shape.GetSound_LosePlatform(), GetComponent<AudioSource>());
	}

	public void DisableBounce()
	{
		controller.Disable();
		this.transform.localPosition = controller.BallPosition;
	}

	// Sets if the shape will have a shield
	private void SetShield(bool newShield)
	{
		shield = newShield;
	}
	
	// Decrements the shield on upcoming mismatch, consumes it.
	private void UseShield()
	{
		SetShield(false);
	}

	public void SetSpeedOrb(bool isVisible)
	{
		speedOrb.GetComponent<Renderer>().enabled = isVisible;
	}

	public void DisableGodMode()
	{
		CHGameManager.ResetGodMode();
		SetGodMode(false);
		SetSpeedOrb(false);
	}

	private void SetGodMode(bool godMode)
	{
		foreach (CHShape shape in shapes)
		{
			if (!shape.IsFireball)
			{
				shape.SetGodMode(godMode);
			}
		}
	}

	public void OnGameRestart()
	{
		Reset();
		controller.Enable();
		gameObject.SetActive(true);
		CurrentShape.SetVisible(true);
	}

	public override void SetVisible(bool isVisible)
	{
		SetVisible(isVisible, null);
	}
	
	public void SetVisible(bool isVisible, bool? speedOrbVisible = null)
	{
		if (!speedOrbVisible.HasValue)
		{
			SetSpeedOrb(isVisible);
		}
		else
		{
			SetSpeedOrb(speedOrbVisible.Value);
		}

		foreach (CHShape shape in shapes)
		{
			if (isVisible && shape == CurrentShape)
				shape.SetVisible(true);
			else
				shape.SetVisible(false);
		}

		shadowProjector.SetProjectEnabled(isVisible);
	}

	#region KABounceShapeInputController Helpers
	
	public int ShapeIndex
	{
		get { return currentShapeIndex; }
		set { }
	}

	public CHShape CurrentShape
	{
		get
		{
			if (currentShapeIndex >= 0 && currentShapeIndex < shapes.Count)
				return shapes[currentShapeIndex];
			else
				return null;
		}
		set { }
	}

	public int AliveShapeCount
	{
		get
		{
			int shapeCount = 0;

			foreach (CHShape shape in shapes)
			{
				if (shape.IsAlive && !shape.IsFireball)
				{
					++shapeCount;
				}
			}

			return shapeCount;
		}
	}
	
	public bool PerfectBeforeFireball
	{
		get
		{
			return perfectBeforeFireball;
		}
	}

	#endregion
}
