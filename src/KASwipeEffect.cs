/*
 * Moves a trail-rendered object between two editor-set local positions, changing direction with
 * each Swipe. Swipe ignores calls while a swipe is running, picks the two ends, flips the
 * direction flag and starts a coroutine that eases the position with a quadratic curve. Setting
 * test in the inspector fires one swipe from Update.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(TrailRenderer))]
public class KASwipeEffect : MonoBehaviour
{
    // set in editor
    public Vector3 leftPosition;
    public Vector3 rightPosition;
    public float swipeDuration = 0.3f;

    // logic vars
    bool swipeLeft;
    float swipeTimer = 0;
    bool isSwiping = false;

    // return vars
    private TrailRenderer _trailRenderer;

    // animation var shortcut
    Vector3 startPosition;
    Vector3 endPosition;
    /// <summary>
    /// Elapsed fraction of swipeDuration: with 0.3 seconds set and 0.15 seconds elapsed, it is 0.5.
    /// </summary>
    private float SwipeProgress
    {
        get
        {
            return swipeTimer / swipeDuration;
        }
    }

    public TrailRenderer trailRenderer
    {
        get {
            if (_trailRenderer == null)
            {
                _trailRenderer = GetComponent<TrailRenderer>();
            }

            return _trailRenderer;
        }
    }

    public void Swipe()
    {
        if (isSwiping) {
            return;
        }

        isSwiping = true;

        startPosition = swipeLeft ? rightPosition : leftPosition;
        endPosition = swipeLeft ? leftPosition : rightPosition;
        swipeTimer = 0;
        // The flag flips after the ends are chosen, so the first swipe runs from left to right and
        // the next one from right to left.
        swipeLeft = !swipeLeft;

        if (gameObject.activeInHierarchy && gameObject.activeSelf){
            StartCoroutine(SwipeAnimation());
        }
        else{
            Debug.LogError("SwipeEffect gameobject is not active");
            // A coroutine cannot start on an inactive object, so the flag is cleared to let a
            // later Swipe try again. The direction has already flipped.
            isSwiping = false;
        }
        
    }

    IEnumerator SwipeAnimation()
    {
        while (SwipeProgress < 1.0f)
        {
            swipeTimer += Time.deltaTime;
            SetSwipeMoveProgress(DORVEZAEase.QuadIn(SwipeProgress));
            yield return new WaitForSeconds(Time.deltaTime);
        }
        // The loop's last step can leave progress above 1, so the final call puts the object
        // exactly at endPosition.
        SetSwipeMoveProgress(1.0f);
        isSwiping = false;
    }

    void SetSwipeMoveProgress(float progress)
    {
        transform.localPosition = Vector3.Lerp(startPosition, endPosition, progress);
    }

    void Start()
    {
    }

    public bool test;
    void Update(){
        if (test){
            test = false;
            Swipe();
        }
    }
}
