/*
 * Runs the in-world turbo toggle. Update watches the first touch while the switch faces the camera
 * and no modal is up, and raycasts that touch against the switch. It highlights the switch on
 * press and toggles it on a release over the switch. Toggling animates the handle between its off
 * and on angles, and the end of the animation tells the turbo manager. Without the turbo purchase,
 * it opens the purchase modal and keeps the switch off.
 */
using DORVEZA;
using System;
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class KATurboSwitch : MonoBehaviour 
{
	public Transform switchHandle;
	public SpriteRenderer switchActiveHighlight;
	public LayerMask physicsLayer;
	public Transform camSpin;
	public ParticleSystem sparkBurstSystem;

	Transform switchActiveHighlightTransform;
	DORVEZATimer switchAnimationTimer;
	DORVEZATimer switchHighlightTimer;

	bool isSwitchEnabled;
	bool isAnimating;
	float camSpinCenterAngle = 180;
	float camSpinAngleSpread = 65;
	float handleOffAngle = 55;
	float handleOnAngle = 215;

	void Awake()
	{
		switchActiveHighlight.enabled = false;
		switchActiveHighlightTransform = switchActiveHighlight.transform;

		// Starts at the saved turbo state without animating, so no activation event fires on load.
		isSwitchEnabled = KATurboManager.TurboMode;
		SetSwitchAngle( KATurboManager.TurboMode ? handleOnAngle : handleOffAngle );
	}

	public void ToggleSwitch()
	{
		if(KASettings.CanUseTurbo)
		{
			SetSwitchEnabled(!isSwitchEnabled);
		}
		else
		{
			KAPurchaseTurboModal.Present();
			SetSwitchEnabled(false);
		}
	}

	public void SetSwitchEnabled(bool isEnabled)
	{
		// Only a real change starts an animation; the flag flips at once, before the animation
		// ends.
		if (isSwitchEnabled != isEnabled)
		{
			if(isEnabled)
			{
				SwitchEnabled();
			}
			else
			{
				SwitchDisabled();
			}
			
			isSwitchEnabled = isEnabled;
		}
	}

	void SwitchEnabled()
	{
		isAnimating = true;
		
		// The on animation runs for 1.2 seconds, from 55 to 215 degrees with QuadIn easing; turbo
		// activates only in the end callback.
		DORVEZATimer.Reuse(
			ref switchAnimationTimer,
			1.2f,
			(DORVEZATimer t) =>
			{
				SetSwitchAngle(handleOnAngle);
				isAnimating = false;
				OnSwitchEnabledComplete();
			},
			(DORVEZATimer t) =>
			{
				SetSwitchAngle( Mathf.Lerp(handleOffAngle, handleOnAngle, DORVEZAEase.QuadIn(t.Progress)));
			});
	}

	void OnSwitchEnabledComplete()
	{
		KATurboManager.TriggerTurboModeActivated();
		sparkBurstSystem.Play();
	}
	
	void SwitchDisabled()
	{
		isAnimating = true;
		
		DORVEZATimer.Reuse(
			ref switchAnimationTimer,
			0.7f,
			(DORVEZATimer t) =>
			{
				SetSwitchAngle(handleOffAngle);
				isAnimating = false;
				OnSwitchDisabledComplete();
			},
			(DORVEZATimer t) =>
			{
				SetSwitchAngle( Mathf.Lerp(handleOnAngle, handleOffAngle, DORVEZAEase.QuadIn(t.Progress)));
			});
	}

	void OnSwitchDisabledComplete()
	{
		KATurboManager.TriggerTurboModeDeactivated();
	}

	void SetSwitchAngle(float angle)
	{
		// Rotates about local X only; off is 55 degrees and on is 215 degrees.
		switchHandle.localRotation = Quaternion.Euler(angle, 0, 0);
	}

	bool touchDown;
	bool mouseDown;
	void Update()
	{
		if(IsSwitchVisible())
		{
			if (Input.touchCount > 0)
			{
				Touch touch = Input.GetTouch(0);
				
				// A touch counts as pressed once it is over the switch in any phase; touchDown
				// then follows it until it ends.
				if (!touchDown && ScreenPositionInBounds(touch.position))
				{
					Debug.LogFormat ("Send touch down to turbo switch - ModalDisplayed? {0} -- OOL visible? {1}", DORVEZAModal.ModalDisplayed,  GLTUI.IsScreenVisible<KAOutOfLivesModal>());
					SetInputDown(ref touchDown, true);
				}
				else if(touchDown && touch.phase == TouchPhase.Ended)
				{
					SetInputDown(ref touchDown, false);
					// Toggles only if the touch also ends over the switch, so sliding off before
					// release cancels the press.
					if(ScreenPositionInBounds(touch.position))
					{
						ToggleSwitch();
					}
				}
			}
			else
			{
				// With no touches, the press resets without toggling.
				SetInputDown(ref touchDown, false);
			}
		}
	}

	void SetInputDown(ref bool inputDownVariable, bool isDown)
	{
		// Handlers run only when the state changes, so frames that repeat the same state do
		// nothing.
		if (inputDownVariable != isDown)
		{
			if (isDown)
			{
				OnInputDown();
			}
			else
			{
				OnInputUp();
			}
			
			inputDownVariable = isDown;
		}
	}

	void OnInputDown()
	{
		if (IsSwitchVisible())
		{
			EnableHighlight();
		}
	}

	void OnInputUp()
	{
		DisableHighlight();
	}

	void EnableHighlight()
	{
		
		var startScale = new Vector3(5.8f, 10.1f, 1.0f);
		var endScale = new Vector3(7.7f, 13.4f, 1.0f);
		
		DORVEZATimer.Reuse(
			ref switchHighlightTimer,
			0.9f,
			(DORVEZATimer t) =>
			{
				switchActiveHighlightTransform.localScale = endScale;
			},
			(DORVEZATimer t) =>
			{
				switchActiveHighlightTransform.localScale = DORVEZAMath.Lerp(startScale, endScale, DORVEZAEase.ElasticOut(t.Progress));
			});
		
			switchActiveHighlightTransform.localScale = startScale;
			switchActiveHighlight.enabled = true;
	}
	

	void DisableHighlight()
	{
		var startScale = new Vector3(5.8f, 10.1f, 1.0f);
		var endScale = new Vector3(7.7f, 13.4f, 1.0f);
		
		if(switchHighlightTimer != null) { switchHighlightTimer.Invalidate(); }
		DORVEZATimer.Reuse(
			ref switchHighlightTimer,
			0.4f,
			(DORVEZATimer t) =>
			{
				switchActiveHighlightTransform.localScale = startScale;
				switchActiveHighlight.enabled = false;
			},
			(DORVEZATimer t) =>
			{
				switchActiveHighlightTransform.localScale = DORVEZAMath.Lerp(endScale, startScale, DORVEZAEase.QuadIn(t.Progress));
			});
		
		// The highlight stays visible while it shrinks; the end callback hides it.
		switchActiveHighlight.enabled = true;
	}

	bool IsSwitchVisible()
	{
		// DeltaAngle takes the shortest signed difference, so wrapping at 360 is handled; a camera
		// yaw strictly between 115 and 245 degrees counts as facing.
		return !DORVEZAModal.ModalDisplayed && 
			!GLTUI.IsScreenVisible<KAOutOfLivesModal>() &&
			Mathf.Abs (Mathf.DeltaAngle (camSpin.transform.localRotation.eulerAngles.y, camSpinCenterAngle)) < camSpinAngleSpread;
	}

	bool ScreenPositionInBounds(Vector2 screenPosition)
	{
		Ray ray = Camera.main.ScreenPointToRay(screenPosition);
		
		RaycastHit rch;
		// Only colliders on physicsLayer are hit, and the nearest one must be tagged TurboSwitch,
		// so anything in front of the switch blocks the press.
		if (Physics.Raycast(ray, out rch, float.PositiveInfinity, physicsLayer))
		{
			if(rch.collider.gameObject.CompareTag("TurboSwitch"))
			{
				return true;
			}
		}
		
		return false;
	}
}
