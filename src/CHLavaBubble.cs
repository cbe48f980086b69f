/*
 * Grows a bubble from zero to burstScale over burstDuration seconds, then tweens it to popScale
 * with iTween. When that tween completes, OnPop spawns a fireball at the bubble's position and
 * destroys the bubble. The private enabled flag stops growth once the pop begins, so TriggerPop
 * runs once per bubble.
 */
using UnityEngine;

public class CHLavaBubble : MonoBehaviour {
    public CHFireBall fireBallPrefab;

    private float burstTimer = 0;
    public float burstScale = 2;
    public float burstDuration = 2;
    public float popScale = 3;
    public float popDuration = 0.2f;
    private bool enabled = true;
    Vector3 currentScale = Vector3.zero;

    // Use this for initialization
    void Start() {

    }

    float BurstProgress {
        get {
            // Progress runs from 0 to 1. For example, 1 second into a 2 second burst gives 0.5,
            // which is a scale of 1 at burstScale 2.
            return Mathf.Clamp01(burstTimer / burstDuration);
        }
    }

    void Update() {
        if (enabled) {
            burstTimer += Time.deltaTime;
            if (burstTimer >= burstDuration) {
                TriggerPop();
            }
            else {
                currentScale.x = currentScale.y = currentScale.z = BurstProgress * burstScale;
                transform.localScale = currentScale;
            }
        }
    }

    void TriggerPop() {
        enabled = false;

        // The oncomplete name must match OnPop, which iTween calls by name when the pop tween
        // ends.
        iTween.ScaleTo (gameObject, iTween.Hash ("islocal", true, "scale", new Vector3(popScale, popScale, popScale), "time", popDuration, "easetype", "easeBackOut", "oncomplete", "OnPop"));
    }

    void OnPop() {
        Debug.Log ("Pop!");
        CHFireBall fireBall = ((GameObject)Object.Instantiate (fireBallPrefab.gameObject, transform.position, fireBallPrefab.transform.rotation)).GetComponent<CHFireBall>();
        DORVEZADebug.Log("Fireball", transform.position, fireBall.transform.position);
        Destroy (gameObject);
    }
}
