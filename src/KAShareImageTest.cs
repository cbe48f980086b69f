/*
 * Subscribes to the share image completion event while the object is alive. It unsubscribes in
 * OnDestroy, so the static event keeps no reference to a destroyed object.
 */
using UnityEngine;
using UnityEngine.UI;

public class KAShareImageTest : MonoBehaviour
{
    public RawImage polaroidTexture;

    void Awake()
    {
        KAShareImageSceneManager.OnShareImageProcessingComplete += HandleOnShareImageProcessingComplete;
    }

    void OnDestroy()
    {
        KAShareImageSceneManager.OnShareImageProcessingComplete -= HandleOnShareImageProcessingComplete;
    }

    void HandleOnShareImageProcessingComplete(Texture texture)
    {
    }

    void Update()
    {

    }


}
