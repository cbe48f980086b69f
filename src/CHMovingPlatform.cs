/*
 * Swings an object about its starting position along each axis that has a nonzero movementRange.
 * The offset follows a sine of game-speed-scaled time plus timeOffset. Axes with zero range keep
 * their start value.
 */
using UnityEngine;

public class CHMovingPlatform : MonoBehaviour {
    private float timer;

    public float timeOffset;
	
    public float movementSpeed = 1;
    public Vector3 movementRange = Vector3.zero;
    Vector3 startPosition = Vector3.zero;
    Vector3 currentPosition = Vector3.zero;

    // Use this for initialization
    void Start() {
        startPosition = transform.position;
        currentPosition = startPosition;
    }

    float AnimationTime {
        get {
            return timer + timeOffset;
        }
        set {

        }
    }

    // Update is called once per frame
    void Update() {
        // Scaling by game speed ties the motion to the game's pace. For example, a range of 2
        // swings that axis between start minus 2 and start plus 2.
        timer += Time.deltaTime * CHGameManager.GameSpeed();

        if (movementRange.x != 0) {
            currentPosition.x = startPosition.x + Mathf.Sin(AnimationTime * movementSpeed) * movementRange.x;
        }
        if (movementRange.y != 0) {
            currentPosition.y = startPosition.y + Mathf.Sin(AnimationTime * movementSpeed) * movementRange.y;
        }
        if (movementRange.z != 0) { 
		    currentPosition.z = startPosition.z + Mathf.Sin (AnimationTime * movementSpeed) * movementRange.z;
        }
        transform.position = currentPosition;
    }
}
