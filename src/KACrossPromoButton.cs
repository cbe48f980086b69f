/*
 * Promotes another app through a tappable icon. Each frame, Update reads the first touch and
 * raycasts it into the scene, and the icon shrinks while pressed. If the finger lifts over a valid
 * hit, the code logs an analytics event and opens a web page. All of this pauses while a modal or
 * the out-of-lives screen is showing. The pressed state lives in touchDown and changes only
 * through SetInputDown, so each scale callback fires once per transition.
 */
using UnityEngine;


[RequireComponent(typeof(BoxCollider))]
public class KACrossPromoButton : MonoBehaviour
{
    public LayerMask physicsLayer;
    public Transform m_IconTransform;
    bool mouseDown = false;
    bool touchDown = false;

    /// <summary>
    /// Sends the promotion event with an app key first, then hands the page to the system browser.
    /// </summary>
    void OpenPromotionPage()
    {
        DORVEZA.FBook.FBAnalytics.LogEvent(
            "CrossPromo",
            parameters: DORVEZACollection.Dictionary<string, object>(
                "app", "seahero"
                )
            );
        Application.OpenURL("http://www.example.com");
    }

    void Update()
    {
        // While hidden, touchDown is left as it is, so an icon pressed as a modal opens stays
        // shrunk until input resumes.
        if (IsButtonVisible())
        {
            if (Input.touchCount > 0)
            {
                var t = Input.GetTouch(0);

                if (!touchDown && ScreenPositionInBounds(t.position))
                {
                    Debug.LogFormat("Send touch down to turbo switch - ModalDisplayed? {0} -- OOL visible? {1}",
                        DORVEZAModal.ModalDisplayed,
                        GLTUI.IsScreenVisible<KAOutOfLivesModal>());
                    SetInputDown(ref touchDown, true);
                }
                else if (touchDown && t.phase == TouchPhase.Ended)
                {
                    SetInputDown(ref touchDown, false);
                    // A release counts only if the finger also ends over a valid hit, so dragging
                    // away cancels the tap.
                    if (ScreenPositionInBounds(t.position))
                    {
                        OpenPromotionPage();
                    }
                }
            }
            else
            {
                // With no touches at all the press is cleared, which also covers a touch that
                // vanished without reporting Ended.
                SetInputDown(ref touchDown, false);
            }
        }
    }

    /// <summary>
    /// Callbacks run only on a real change, so writing true twice in a row calls OnInputDown once.
    /// </summary>
    void SetInputDown(ref bool inputDownVariable, bool isDown)
    {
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
        m_IconTransform.localScale = Vector3.one * 0.9f;
    }

    void OnInputUp()
    {
        m_IconTransform.localScale = Vector3.one;
    }

    bool IsButtonVisible()
    {
        return !DORVEZAModal.ModalDisplayed && !GLTUI.IsScreenVisible<KAOutOfLivesModal>();
    }

    /// <summary>
    /// True only when the ray from the screen point hits a collider on physicsLayer that is not
    /// tagged "TurboSwitch"; no hit gives false. Needs a camera tagged as main.
    /// </summary>
    bool ScreenPositionInBounds(Vector2 screenPosition)
    {
        Ray ray = Camera.main.ScreenPointToRay(screenPosition);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, Mathf.Infinity, physicsLayer))
        {
            if (!hit.collider.gameObject.CompareTag("TurboSwitch"))
                return true;
        }
        return false;
    }
}
