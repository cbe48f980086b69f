/*
 * Plays the platform automatically. Each time the game manager reports a shape change, the
 * platform turns the piece matching the ball's current shape to the front, while the manual wheel
 * controller stays off. A touch or mouse press calls Disable, which stops further moves and flags
 * the next shape change; the game manager's override flag skips this check. That shape change then
 * cancels the rotation animation, gives control back to the wheel and tells the tutorial responder
 * the tutorial is complete.
 */
using DORVEZA;
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(CHPlatform))]
[RequireComponent(typeof(PlatformWheelMomentum))]
public class KAAutoPlay : MonoBehaviour
{
    public CHBounceShape ball;

    IKATutorialResponder tutorialResponder;
    public void SetTutorialResponder(IKATutorialResponder tutorialResponder)
    {
        this.tutorialResponder = tutorialResponder;
    }

    bool disableOnNextBounce;

    CHPlatform platform;
    CHPlatform Platform
    {
        get
        {
            if(platform == null) { platform = GetComponent<CHPlatform>(); }
            return platform;
        }
    }
    PlatformWheelMomentum PlatformController { get { return Platform.platformWheelMomentum; } }
    
    #region Game Lifecycle
    void Awake()
    {
        CHGameManager.OnShapeChanged += HandleOnShapeChanged;
    }

    void OnDestroy()
    {
        CHGameManager.OnShapeChanged -= HandleOnShapeChanged;
    }
    #endregion

    void HandleOnShapeChanged()
    {
        // Checked before enabled because Disable has already set enabled to false; the pending
        // flag still lets the next shape change hand control back.
        if(disableOnNextBounce)
        {
            DisableAutoPlay();
        }
        else if(enabled == true)
        {
            MakeMove();
        }
    }

    void MakeMove()
    {
        Platform.RotatePieceToFront( ball.CurrentShape.type );
        if(tutorialResponder != null) { tutorialResponder.OnPlatformAutoPlayRotate (Platform.RotationDirection); }
    }

    void Update()
    {
        if(CHGameManager.IsAutoPlayOverride == false)
        {
            if(Input.touchCount > 0 || Input.GetMouseButton(0))
            {   
                Disable();
            }
        }
    }

    public void Enable()
    {
        enabled = true;
        PlatformController.enabled = false;
    }

    public void Disable()
    {
        disableOnNextBounce = true;
        // Reported only when autoplay was running, so a Disable call on an already disabled
        // component says nothing to the responder.
        if(enabled == true && tutorialResponder != null) { tutorialResponder.OnTutorialLockedIn(); }
        enabled = false;
    }

    void DisableAutoPlay()
    {
        Platform.OnRotationAnimationCancel();
        PlatformController.enabled = true;
        if(tutorialResponder != null) { tutorialResponder.OnTutorialComplete(); }
        enabled = false;
        disableOnNextBounce = false;
    }

    IEnumerator CompleteTutorial(float delay)
    {
        yield return new WaitForSeconds(delay);

        if(tutorialResponder != null) { tutorialResponder.OnTutorialComplete(); }
        enabled = false;
    }
}
