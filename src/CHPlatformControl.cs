/*
 * Turns mouse or first-touch input into drag calls on a target component, which must implement
 * IPlatformInputController. Update watches for the pointer being pressed and released and reports
 * each change through OnInputDown and OnInputUp. On every frame while the pointer is held, it
 * sends a horizontal drag amount measured from where the press began. The device seen at the press
 * is remembered, so later position reads come from that same source.
 */
using UnityEngine;

public class CHPlatformControl : MonoBehaviour
{
	private enum BSPlatformControlInputState
	{
		Default,
		Spin,
		Bank,
		BankHold
	}
	
	private BSPlatformControlInputState controlState = BSPlatformControlInputState.Default;
	
	public MonoBehaviour target;
	
	private IPlatformInputController controlDelegate;
	
	private bool inputDown;
	private bool isDraggingSideways;
	private bool isDraggingDown;
	private float inputDownTime;
	private float dragThresholdSideways = 2f;
	private float dragThresholdDown = 10f;
	
	private Vector2 inputDownPosition;
	
	private bool isInputTouch;
	private bool isInputMouse;
	
	private float angleThresholdBase = 90f;
	private float angleThresholdSpread = 14f;
	
	private float inputLockDistance = 10f;
	/// <summary>
	/// Squared form of inputLockDistance, set in Start, so it can be compared with sqrMagnitude
	/// without a square root; 10 pixels gives 100.
	/// </summary>
	private float inputLockDistanceSQ;
	
	void Start()
	{
		inputLockDistanceSQ = inputLockDistance * inputLockDistance;
		controlDelegate = target as IPlatformInputController;
		// The cast yields null when target lacks the interface, and Update calls controlDelegate
		// with no null check.
		DORVEZADebug.BreakIf(controlDelegate == null, "Target does not conform to interface");
	}
	
	private void Update()
	{
		bool isInputDown = IsInputDown();
		
		if(!inputDown && isInputDown)
		{
			isInputTouch = IsTouchInputDown();
			isInputMouse = IsMouseInputDown();
			
			inputDown = true;
			inputDownTime = Time.time;
			inputDownPosition = GetInputPosition();
			
			controlDelegate.OnInputDown();
			controlState = BSPlatformControlInputState.Spin;
		}
		
		if(inputDown && isInputDown)
		{
			Vector2 position = GetInputPosition();
			Vector2 delta = inputDownPosition - position;
			
			// Sorting into Bank or Spin happens only from the Default state, once the pointer is
			// at least inputLockDistance from the press point.
			if(controlState == BSPlatformControlInputState.Default)
			{
				if(delta.sqrMagnitude >= inputLockDistanceSQ)
				{
					float angle = DORVEZAMath.AngleWithVector(delta);
					bool banking = DORVEZAMath.WithinRange(angleThresholdBase, angleThresholdSpread, angle);
					
					if(banking)
						controlState = BSPlatformControlInputState.Bank;
					else
						controlState = BSPlatformControlInputState.Spin;
				}
			}
			
			// Distance from the press point in units of half the screen width, positive when
			// moving left: on a 1000-pixel-wide screen, moving 250 pixels left sends 0.5.
			controlDelegate.DragSideways((inputDownPosition.x - position.x) / (Screen.width*0.5f));
		}
		else if(inputDown && !isInputDown)
		{
			inputDown = false;
			controlDelegate.OnInputUp();
		}
	}
	
	private Vector2 GetInputPosition()
	{
		return GetInputPosition(isInputTouch, isInputMouse);
	}
	
	/// <summary>
	/// Mouse wins when both flags are set; with neither, Debug.Break pauses the editor and zero is
	/// returned.
	/// </summary>
	private Vector2 GetInputPosition(bool touch, bool mouse)
	{
		if(mouse)
			return Input.mousePosition;
		if(touch)
			return Input.GetTouch(0).position;
		Debug.Break();
		return Vector2.zero;
	}
	
	private bool IsInputDown()
	{
		return IsTouchInputDown() || IsMouseInputDown();
	}
	
	private bool IsTouchInputDown()
	{
		return (Input.touchCount > 0) && (IsTouchDown(Input.GetTouch(0)));
	}
	
	private bool IsMouseInputDown()
	{
		return Input.GetMouseButton(0);
	}
	
	/// <summary>
	/// Began is not counted, so a touch reads as down only from the frame after it starts.
	/// </summary>
	private bool IsTouchDown(Touch touch)
	{
		return (touch.phase == TouchPhase.Stationary) || 
				(touch.phase == TouchPhase.Moved);
	}
	
	private bool PositionInBankHoldArea(Vector2 position)
	{
		return (position.y < 0.1f && DORVEZAMath.WithinRange(0.5f, 0.15f, position.x));
	}
}
