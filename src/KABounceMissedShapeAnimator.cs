/*
 * Plays a 0.7 second arc animation that carries the object sideways and back while it spins, then
 * runs a caller-supplied callback. Start records the resting position and the offset. Run drives
 * the motion through a reusable timer. Remove either destroys the object at once or swaps the
 * pending callback, so that destruction waits until the running animation ends.
 */
using UnityEngine;

public class KABounceMissedShapeAnimator : MonoBehaviour {

    DORVEZATimer animationTimer;
    Vector3 startPosition;
    Vector3 moveAmount;
    Quaternion? startRotation;
    Callback onComplete;

    void Start(){
        startPosition = transform.position;
        moveAmount = new Vector3(-10, 0, -3);
    }
    public void Run(Callback onCompleteCallback)
    {
        var deadShapeTransform = transform;
        var currentPosition = startPosition;
        onComplete = onCompleteCallback;
        // The rotation seen on the first Run is kept and restored on every later Run, so repeated
        // runs start from the same orientation rather than from the spun one.
        startRotation = startRotation ?? deadShapeTransform.rotation; deadShapeTransform.rotation = (Quaternion)startRotation;
        
        DORVEZATimer.Reuse(ref animationTimer, .7f, delegate(DORVEZATimer timer) {
            // The completion snaps to the full offset, so the end position does not depend on the
            // progress of the last update.
            deadShapeTransform.position = startPosition + moveAmount;
            if(onComplete != null) onComplete();
        }, delegate (DORVEZATimer timer){
            // x and z move linearly with progress: at 0.5 the offset is (-5, arc, -1.5), and y
            // adds 4.5 times the arc value.
            currentPosition.x = startPosition.x +  moveAmount.x * timer.Progress;
            currentPosition.y = startPosition.y + 4.5f * DORVEZAEase.Arc(timer.Progress);
            currentPosition.z = startPosition.z +  moveAmount.z * timer.Progress;
            deadShapeTransform.position = currentPosition;
            deadShapeTransform.rotation *= Quaternion.Euler(3, -2, 1);
        });
    }
    
    public void Remove()
    {
        if (animationTimer != null && animationTimer.IsRunning)
        {
            // Replacing onComplete makes the timer's completion destroy the object, and the
            // callback given to Run is then not called.
            onComplete = _Remove;
            Debug.Log("_Remove called when timer complete - " + animationTimer);
        }else{
            _Remove();
        }
    }

    void _Remove(){
        Debug.Log("MissedShapeAnimator - _Remove");
        if(animationTimer != null){
            animationTimer.Invalidate();
            animationTimer = null;
        } 
        Destroy(gameObject);
    }
}
