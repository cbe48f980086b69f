/*
 * Runs the shape and platform during the intro animation. The start shape sets the platform's Y
 * rotation at 90 degrees per shape type. Animation events then swap the shown shape on each
 * bounce. A final event tells the game manager the intro has finished and removes the intro
 * object.
 */
using UnityEngine;

public class KAGameIntroAnimationController : MonoBehaviour
{
    public KAIntroPlatform introPlatform;
    public KAShapeController shapeController;

    private CHMatchType startShapeType;
    private int bounceCounter = 0;
    
    public void SetStartShapeType(CHMatchType startShapeType)
    {
        this.startShapeType = startShapeType;
        shapeController.SetShape(startShapeType);
        // Example: a shape type with value 2 turns the platform to 180 degrees.
        float starAngle = ((int)startShapeType) * 90.0f;
        introPlatform.transform.localRotation = Quaternion.Euler(0.0f, starAngle, 0.0f);
    }

    //called from animation via a frame key
    public void OnShapeBounce()
    {
        int platformQuadrant = (int)DORVEZAMath.RoundTo(((introPlatform.transform.parent.localRotation.eulerAngles.y + introPlatform.transform.localRotation.eulerAngles.y) % 360), 90.0f) / 90;
        
        bounceCounter++;

        // On the fourth bounce the counter jumps from 4 to 6, which shifts the sequence by two.
        // Example: start type 0 gives shapes 1, 2, 3, then 2, 3, 0.
        if(bounceCounter == 4)
        {
            bounceCounter += 2;
            
        }

        int newBounceType = (bounceCounter + 4 + (int)startShapeType) % 4;
        CHMatchType newShapeType = (CHMatchType)newBounceType;

        shapeController.SetShape(newShapeType);

    }

    // Called from animation via key frame
    public void OnAnimationComplete()
    {
        Debug.Log("GameIntroAnimationComplete - TriggerOnIntroFinished");
        CHGameManager.TriggerOnIntroFinished();
        // The object is kept only when running in the editor with the GameIntro scene loaded.
        // Otherwise it is destroyed after the notification.
        if(Application.isEditor && Application.loadedLevelName == "GameIntro")
        {
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
