/*
 * Makes an object bob and sway around the local position and rotation it had at Start. Each axis
 * follows its own sine wave for position and cosine wave for rotation. Start must run before
 * Update, because Update rebuilds every value from what Start captured. Each frame, UpdatePosition
 * and UpdateRotation fill currentPosition and currentRotation, and Update then writes them to the
 * transform.
 */
using UnityEngine;

public class FloatyMovement : MonoBehaviour {
	public bool isLocalRotation;
	public bool isAffectedByTimescale;
	public float timeOffset;

	public Vector3 movementBounds = Vector3.one;
	public Vector3 rotationRange = Vector3.zero;
	public Vector3 moveSpeed = Vector3.one;
	
	private Vector3 startPosition = Vector3.zero;
	private Vector3 currentPosition = Vector3.zero;
    private Vector3 currentRotation = Vector3.zero;
	private Quaternion startRotation = Quaternion.identity;
	private int i;
	private Transform _transform;
	
	/// <summary>
	/// Set lazily on first read, so scaled time counts from the first frame that samples it.
	/// </summary>
	private float? _startTime = null;
    private float StartTime
    {
        get
        {
            if(_startTime == null)
            {
                _startTime = Time.time;
            }
            return _startTime.Value;
        }
    }
    private float ScaledTime
    {
        get
        {
            if (isAffectedByTimescale) {
                return Time.time - StartTime;
            }else{
                // Unscaled time counts from startup, not from StartTime.
                return Time.unscaledTime;
            }
        }
    }
    private float AnimationTime {get{return ScaledTime + timeOffset;}}
	
	void Start () {
        _transform = transform;
		currentPosition = startPosition = _transform.localPosition;
		startRotation = isLocalRotation ? _transform.localRotation : _transform.rotation;
        currentRotation = startRotation.eulerAngles;
	}

	void Update () {
		UpdatePosition();
		_transform.localPosition = currentPosition;
		
		UpdateRotation();
        if (isLocalRotation) {
            _transform.localRotation = Quaternion.Euler(currentRotation);
        } else {
            _transform.rotation = Quaternion.Euler(currentRotation);
        }
	}
	
	void UpdatePosition () {
		for(i=0; i<3; i++){
			// An axis with zero bounds or speed stays pinned at its start value; while
			// DORVEZATime.IsPaused, the other axes keep their last value.
			if(movementBounds[i] == 0 || moveSpeed[i] == 0){
				currentPosition[i] = startPosition[i];
			}else if (!DORVEZATime.IsPaused){
				// Adding i shifts each axis's phase so the axes don't move in step; with moveSpeed
				// 1, sin(t*PI) completes a cycle every 2 seconds, swinging between -bounds and
				// +bounds.
				currentPosition[i] = startPosition[i] + movementBounds[i] * Mathf.Sin(AnimationTime*moveSpeed[i]*Mathf.PI + i);
			}
		}
	}
	
	void UpdateRotation () {
		for(i=0; i<3; i++){
			if(rotationRange[i] == 0 || moveSpeed[i] == 0){
				currentRotation[i] = startRotation.eulerAngles[i];
			}else if (!DORVEZATime.IsPaused){
				currentRotation[i] = startRotation.eulerAngles[i] + rotationRange[i] * Mathf.Cos(AnimationTime*moveSpeed[i]*Mathf.PI + i);
			}
		}
	}
}
