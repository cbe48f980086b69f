/*
 * A push button that sinks while held. Pointer down swaps in a pressed sprite as the Image
 * override and moves contents down by downHeight. Pointer up clears the override and restores the
 * resting position captured in Setup, which KAButton.Awake calls. An HD pressed sprite is loaded
 * asynchronously on a press when flagged as existing on an HD screen. Once loaded, it is preferred
 * over downSprite.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using System.Collections;

[RequireComponent(typeof(Button))]
[RequireComponent(typeof(Image))]
[ExecuteInEditMode]
public class KAPushButton : KAButton, IPointerDownHandler, IPointerUpHandler {

    /// <summary>
    /// Local units subtracted from the contents' resting y while pressed.
    /// </summary>
    public float downHeight = 5.0f;
    public Sprite downSprite;

    public RectTransform contents;

    [HideInInspector]
    public bool hdExists;

    [HideInInspector]
    public Sprite hdSprite;
    [HideInInspector]
    public string hdAssetPath = string.Empty;

    Vector3 startPosition = Vector3.zero;
    Vector3 downPosition;

    /// <summary>
    /// Returns the HD sprite only if flagged as existing and already loaded; otherwise it returns
    /// downSprite.
    /// </summary>
    Sprite BestSprite {

        get{ 

            if(hdExists && hdSprite != null) {

                return hdSprite;
            }

            return downSprite;
        }
    }

    bool pointerDown;

    /// <summary>
    /// Fills hdExists and hdAssetPath through out parameters, derived from downSprite.
    /// </summary>
    protected override void SetupEditor() {

        // hd asset
        if (null != downSprite) {

            DORVEZA.File.Util.CreateHDAsset(downSprite,
                                                    out hdExists,
                                                    out hdAssetPath);
        }
    }

    /// <summary>
    /// Captures the resting position once. With y = 10 and downHeight 5, the pressed y is 5.
    /// </summary>
    protected override void Setup() {

        if (contents != null) {

            startPosition = contents.localPosition;
            downPosition = startPosition;
            downPosition.y -= downHeight;
        }
    }

    IEnumerator LoadHDAsset() {

        Debug.Log("LoadHDAsset... " + hdAssetPath);

        ResourceRequest request = DORVEZAResources.LoadAsync<Sprite>(hdAssetPath, false);

        yield return request;

        hdSprite = request.asset as Sprite;

        Debug.Log("LoadHDAsset[Complete]... " + hdAssetPath + ", " + hdSprite);

        // The load finishes later, so the sprite is applied only if the button is still held.
        // Otherwise OnPointerUp has already cleared the override.
        if (pointerDown == true) {

            Image.overrideSprite = hdSprite;
        }
    }

    public void OnPointerDown(PointerEventData eventData) {
    
        Debug.Log("OnPointerDown");

        pointerDown = true;

        // Starts a load only when no HD sprite is loaded yet, one exists, and the screen is HD.
        if (hdSprite == null && hdExists && DORVEZAScreenData.IsHD == true) {

            StartCoroutine(LoadHDAsset());
        }

        if(downSprite != null) {

            Image.overrideSprite = BestSprite;
        }

        // reset the position (in case animating in)
        if (Application.isEditor == true) {

            downPosition.y = startPosition.y - downHeight;
        }

        if(contents != null) {

            contents.localPosition = downPosition;
        }
    }

    public void OnPointerUp(PointerEventData eventData) {

        pointerDown = false;

        // A null override shows the Image's own sprite again.
        Image.overrideSprite = null;

        if(contents != null) {

            contents.localPosition = startPosition;
        }
    }
}
