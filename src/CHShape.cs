/*
 * One of the ball's shapes (a colour, or the fireball): the piece CHBounceShape shows while it is
 * the current shape. It keeps whether it is still alive, tells the ball when it dies, and turns
 * its face with it: the eyes show dead while it is a zombie or has the dead emotion, god eyes while
 * god mode is on, and nothing while it is hidden. It also squashes on impact, spins once, gives
 * its sounds, carries a collected mask and makes a facade copy of itself for the transitions.
 */
using UnityEngine;

public class CHShape : CHPiece
{
	public Material shadowMaterial;
	public KAShapeEyes shapeEyes;

	protected bool isFireball;
	protected Quaternion startRotation = Quaternion.identity;

	private const float ImpactDuration = 0.25f;
	private const float ImpactSquash = 0.2f;
	private const float SpinDuration = 0.5f;

	private CHBounceShape bounceShape;
	private bool alive = true;
	private bool zombie;
	private bool godMode;
	private bool visible;
	private CHMonsterEmotion emotion = CHMonsterEmotion.Default;
	private Renderer bodyRenderer;
	private bool restCaptured;
	private Vector3 restLocalPosition;
	private Vector3 restLocalScale = Vector3.one;
	private DORVEZATimer impactTimer;
	private DORVEZATimer spinTimer;

	public virtual bool IsFireball
	{
		get { return isFireball; }
	}

	public bool IsAlive
	{
		get { return alive; }
	}

	public virtual void Setup()
	{
		startRotation = transform.localRotation;
		CaptureRestTransform();
	}

	public void SetBounceShape(CHBounceShape newBounceShape)
	{
		bounceShape = newBounceShape;
	}

	public override void SetVisible(bool isVisible)
	{
		visible = isVisible;
		if (bodyRenderer == null)
		{
			bodyRenderer = GetComponent<Renderer>();
		}
		if (bodyRenderer != null)
		{
			bodyRenderer.enabled = isVisible;
		}
		UpdateEyes();
	}

	/// A shape that dies tells its ball (which ends the round when too few are left); one that comes
	/// back is no longer a zombie.
	public void SetAlive(bool isAlive)
	{
		if (alive == isAlive)
		{
			return;
		}
		alive = isAlive;
		if (!alive)
		{
			if (bounceShape != null)
			{
				bounceShape.OnShapeKilled(this);
			}
		}
		else
		{
			SetZombie(false);
		}
	}

	/// Records the emotion; with updateEyes the face shows it at once, otherwise the eyes are left to
	/// the caller until the next change of visibility or god mode.
	public void SetEmotion(CHMonsterEmotion newEmotion, bool updateEyes = false)
	{
		emotion = newEmotion;
		if (updateEyes)
		{
			UpdateEyes();
		}
	}

	/// A zombie is a shape whose piece is lost: it keeps the dead face until it is revived or reset.
	public void SetZombie(bool isZombie = true)
	{
		zombie = isZombie;
		UpdateEyes();
	}

	public void SetGodMode(bool isGodMode)
	{
		godMode = isGodMode;
		UpdateEyes();
	}

	/// A colour shape has nothing to do when the ball burns in the lava; the fireball overrides it.
	public virtual void OnBurn()
	{
	}

	/// Squashes the shape flat and lets it spring back to its rest scale.
	public void OnImpact()
	{
		CaptureRestTransform();
		Transform shapeTransform = transform;
		Vector3 restScale = restLocalScale;
		DORVEZATimer.Reuse(ref impactTimer, ImpactDuration, (timer) =>
		{
			shapeTransform.localScale = restScale;
		}, (timer) =>
		{
			float amount = ImpactSquash * timer.InverseProgress;
			shapeTransform.localScale = Vector3.Scale(restScale, new Vector3(1f + amount, 1f - amount, 1f + amount));
		});
	}

	/// Turns the shape once around its vertical axis and leaves it at its start rotation.
	public void Spin()
	{
		Transform shapeTransform = transform;
		Quaternion restRotation = startRotation;
		DORVEZATimer.Reuse(ref spinTimer, SpinDuration, (timer) =>
		{
			shapeTransform.localRotation = restRotation;
		}, (timer) =>
		{
			shapeTransform.localRotation = restRotation * Quaternion.Euler(0f, 360f * DORVEZAEase.QuadOut(timer.Progress), 0f);
		});
	}

	/// Stops its animations and puts the shape back where the ball holds it.
	public void ResetToDeathPosition()
	{
		CaptureRestTransform();
		if (impactTimer != null)
		{
			impactTimer.Invalidate();
		}
		if (spinTimer != null)
		{
			spinTimer.Invalidate();
		}
		transform.localPosition = restLocalPosition;
		transform.localRotation = startRotation;
		transform.localScale = restLocalScale;
	}

	/// A free copy of this shape at its place in the world, for the transitions to move about.
	public GameObject CreateFacade(out CHShape facadeShape)
	{
		GameObject facadeObject = (GameObject)Instantiate(gameObject, transform.position, transform.rotation);
		facadeObject.name = name + " Facade";
		facadeObject.transform.localScale = transform.lossyScale;
		facadeShape = facadeObject.GetComponent<CHShape>();
		return facadeObject;
	}

	/// The collected mask sits on the shape's face until it is used.
	public void AttachMask(KAMask mask)
	{
		mask.ResetMaskTransform(transform);
	}

	public KASoundEvent GetSound_Jump(KAPlatformJump jumpAccuracy)
	{
		switch (jumpAccuracy)
		{
			case KAPlatformJump.Perfect:
				return GetSound_JumpPerfect();
			case KAPlatformJump.NearMiss:
				return KASoundEvent.Monster_Jump_Near_Miss;
			default:
				return KASoundEvent.Bounce;
		}
	}

	public KASoundEvent GetSound_JumpPerfect()
	{
		return KASoundEvent.Bounce_Perfect;
	}

	public KASoundEvent GetSound_LosePlatform()
	{
		return KASoundEvent.Platform_Lose_Piece;
	}

	private void CaptureRestTransform()
	{
		if (!restCaptured)
		{
			restCaptured = true;
			restLocalPosition = transform.localPosition;
			restLocalScale = transform.localScale;
		}
	}

	private void UpdateEyes()
	{
		if (shapeEyes == null)
		{
			return;
		}
		if (!visible)
		{
			shapeEyes.SetEyeState(KAShapeEyeState.None);
		}
		else if (zombie || emotion == CHMonsterEmotion.Dead)
		{
			shapeEyes.SetEyeState(KAShapeEyeState.Dead);
		}
		else
		{
			shapeEyes.SetEyeState(godMode ? KAShapeEyeState.God : KAShapeEyeState.Default);
			shapeEyes.SetEyesVisible(true);
		}
	}
}
