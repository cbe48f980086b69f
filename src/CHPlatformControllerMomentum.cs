/*
 * Rotates the sibling CHPlatform as the mouse or first touch drags sideways, then lets it coast
 * after release. While held, the angle follows the drag from where it stood at the press, and each
 * frame's angle change goes into a small ring buffer. On release, SetInput turns the buffer total
 * into a momentum value. That value is dropped if it is too small or if the last samples show the
 * pointer had stopped. Update then adds the decaying momentum to the angle each frame until it
 * falls below 0.5.
 */
using UnityEngine;

[RequireComponent(typeof(CHPlatform))]
public class CHPlatformControllerMomentum : MonoBehaviour
{
	public float rotationSpeed = 10f;
	public float rotationDragSpeed = 180f;
	public float momentumPower = 10f;
	public float spinPowerDeadzone = 30f;
	public float angularDrag = 0.5f;
	
	private float inputDownX = 0.5f;
	private float inputActiveX = 0.5f;
	private float inputPreviousX = 0.5f;
	
	private bool mouseDown;
	private bool touchDown;
	private float inputDownAngle;
	private float previousAngle;
	
	private bool InputDown {get{return mouseDown || touchDown;}}
	
	/// <summary>
	/// Write-only: passes the value to CHPlatform.SetPlatformAngle, while platformAngle keeps the
	/// unrounded value for the next frame's maths.
	/// </summary>
	private float Angle {set{platform.SetPlatformAngle(value, true);}}
	
	private float momentumCounter = 0;
	public float momentumDegrade = 0.9f;
	
	public float angleToSampleRatio = 0.01f;
	
	private CHPlatform platform;
	private IPlatformControllable controlInterface;
	
	public int sampleSize = 5;
	private int samplePointer;
	private int sampleCounter;
	private float[] sample;
	
	public int nullEndSampleCount = 2;
	public float nullSampleMeasure = 0.035f;
	
	private float platformAngle = 0f;
	
	private void Awake()
	{
		platform = gameObject.GetComponent<CHPlatform>();
		controlInterface = platform as IPlatformControllable;
		
		sample = new float[sampleSize];
		ResetSample();
	}
	
	private void Update()
	{
		if(!InputDown)
		{
			if(Input.GetMouseButtonDown(0))
			{
				SetInput(ref mouseDown, true);
				inputDownX = Input.mousePosition.x/Screen.width;
			}
			else if(Input.touchCount > 0)
			{
				Touch touch = Input.GetTouch(0);
				if(touch.phase == TouchPhase.Began)
				{
					inputDownX = touch.position.x/Screen.width;
					inputPreviousX = inputDownX;
					SetInput(ref touchDown, true);
				}
			}
		}
		
		if(InputDown)
		{
			//calculate angular velocity
			if(GetInputX(out inputActiveX))
			{
				float deltaX = inputActiveX - inputDownX;
				float rotationChange = deltaX * rotationDragSpeed;
				
				previousAngle = platformAngle;
				// deltaX is a fraction of screen width, so with rotationDragSpeed 180 a drag
				// across a quarter of the screen to the right gives 45, and the angle becomes 45
				// below its value at the press.
				platformAngle = inputDownAngle - rotationChange;
				
				Angle = DORVEZAMath.RoundTo(platformAngle, 4.5f);
				// DeltaAngle gives the shortest signed difference, so crossing the 0/360 seam does
				// not yield a jump near 360; the sample is stored negated and turned back by the
				// negative factor in SetInput.
				float momentumDelta = Mathf.DeltaAngle(previousAngle, platformAngle);
				momentumCounter += momentumDelta * angleToSampleRatio;
				AddSample(-momentumDelta * angleToSampleRatio);
				
				inputPreviousX = inputActiveX;
			}
		}
		
		if(mouseDown && !Input.GetMouseButton(0))
		{
			SetInput(ref mouseDown, false);
		}
		
		// Touch release is seen only once no touches remain, while the mouse checks its button
		// directly.
		if(touchDown && Input.touchCount == 0)
		{
			SetInput(ref touchDown, false);
		}
		
		// Coasting runs only while released; a value under 0.5 is zeroed first so the spin ends
		// instead of creeping.
		if(!InputDown && Mathf.Abs(momentumCounter) > 0)
		{
			if(Mathf.Abs(momentumCounter) < 0.5f)
			{
				momentumCounter = 0;
			}
			
			platformAngle += momentumCounter * momentumPower * Time.deltaTime;
			Angle = DORVEZAMath.RoundTo(platformAngle, 4.5f);
		}
		
		// With angularDrag 0.5, a released momentum of 64 halves every frame and is zeroed once
		// below 0.5; while held, momentumCounter is replaced at release anyway.
		if(InputDown)
			momentumCounter *= momentumDegrade;
		else
			momentumCounter *= angularDrag;
		
		if(Input.GetKeyDown(KeyCode.Space))
		{
			// Space sets momentum to rotationDragSpeed and, if a Rigidbody exists, applies the
			// same value as torque about Y.
			momentumCounter = 1*rotationDragSpeed;
			if(GetComponent<Rigidbody>())
			{
				GetComponent<Rigidbody>().AddTorque(0, momentumCounter, 0);
			}
		}
	}
	
	private void OnDrawGizmos()
	{
		if(Application.isEditor && Application.isPlaying)
		{
			Gizmos.color = Color.yellow;
			float sampleTotal = GetSampleTotal();
			float sampleTotalSign = Mathf.Sign(sampleTotal);
			Vector3 sampleOffset = Vector3.left * Mathf.Abs(sampleTotal);
			// Yellow bar above the object whose length is the absolute sample total, extending
			// right for a positive total and left for a negative one.
			Gizmos.DrawCube(transform.position + sampleOffset * 0.5f * -sampleTotalSign + Vector3.up, sampleOffset + Vector3.one * 0.2f);
		}
	}
	
	private void SetInput(ref bool inputDown, bool isInputDown)
	{
		if(inputDown != isInputDown)
		{
			if(isInputDown)
			{
				inputDownAngle = platformAngle;
				previousAngle = platformAngle;
				momentumCounter = 0;
			}
			else
			{
				// Example: five samples of -0.02 (a 2-degree change per frame times 0.01) total
				// -0.1, times -180 gives 18, which is under spinPowerDeadzone 30, so no spin
				// follows.
				momentumCounter = GetSampleTotal()*-rotationDragSpeed;
				
				if(Mathf.Abs(momentumCounter) < spinPowerDeadzone || IsSampleEndCancelled())
					momentumCounter = 0;
				DORVEZADebug.Log("Spin", momentumCounter, GetSampleDebug());
				ResetSample();
			}
			
			inputDown = isInputDown;
		}
	}
	
	private bool GetInputX(out float inputX)
	{
		if(mouseDown && Input.GetMouseButton(0))
		{
			inputX = ConvertInputXToViewportX(Input.mousePosition.x);
			return true;
		}
		if(touchDown && HasTouchAndIsDown())
		{
			Touch touch = Input.GetTouch(0);
			inputX = ConvertInputXToViewportX(touch.position.x);
			return true;
		}
		inputX = 0.5f;
		return false;
	}
	
	private float ConvertInputXToViewportX(float inputX)
	{
		return inputX/Screen.width;
	}
	
	private bool HasTouchAndIsDown()
	{
		if(Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			return touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved;
		}
		return false;
	}
	
	private void AddSample(float n)
	{
		sample[samplePointer] = n;
		// The pointer always marks the slot to overwrite next, which after wrapping is the oldest
		// sample.
		samplePointer = (samplePointer + 1 + sampleSize)%sampleSize;
		sampleCounter++;
	}
	
	private void ResetSample()
	{
		for(int i = 0; i < sampleSize; i++)
			sample[i] = 0;
		sampleCounter = 0;
		samplePointer = 0;
	}
	
	private float GetSampleAverage()
	{
		// Divides by sampleSize even when fewer samples have been added.
		return GetSampleTotal()/sampleSize;
	}
	
	private float GetSampleTotal()
	{
		float total = 0;
		for(int i = 0, j = sampleSize; i < j; i++)
			total += sample[i];
		return total;
		
	}
	
	private string GetSampleDebug()
	{
		if(sample == null)
			return "[NULL]";
		
		string output = "[" + sampleSize + "]";
		for(int i = 0; i < sampleSize; i++)
		{
			// Starting at samplePointer lists the buffer oldest first.
			output += sample[(i + samplePointer + sampleSize)%sampleSize];
			if(i != sampleSize - 1)
				output += ", ";
		}
		return output;
	}
	
	private bool IsSampleEndCancelled()
	{
		if(sample == null)
			return true;
		
		int nullEndSampleCount_ = nullEndSampleCount;
		if(nullEndSampleCount_ > sampleSize)
		{
			Debug.LogError("nullEndSampleCount is larger than the sample size");
			nullEndSampleCount_ = sampleSize;
		}
		
		// Walks the newest entries: with size 5, pointer 2 and count 2, i runs 3 and 4 and reads
		// slots 0 and 1, the two written last; true only if each is within nullSampleMeasure.
		for(int i = sampleSize - nullEndSampleCount_; i < sampleSize; i++)
		{
			int index = (i + sampleSize + samplePointer)%sampleSize;
			float n = sample[index];
			DORVEZADebug.Log(index, n, nullSampleMeasure);
			
			if(Mathf.Abs(n) > nullSampleMeasure)
			{
				return false;
			}
		}
		
		return true;
	}
	
}
