/*
 * Builds a square share image by rendering the winning shape into a render texture and copying
 * that into a Texture2D. Setup takes the shape type from the ball's current shape when a game
 * manager exists, or red otherwise, then colors the background and enables the camera. Trigger
 * then starts the capture coroutine, so Setup should run before it. The result is stored in the
 * static ShareTexture and announced through OnShareImageProcessingComplete.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DORVEZA;
using DORVEZA.Extensions.GameObject_;

public class KAShareImageSceneManager : PersistentInstance<KAShareImageSceneManager>
{
    private CHMatchType winningType = CHMatchType.Red;

    public Camera renderCamera;
    public RenderTexture textureOutput;
    private Texture2D shareImageTexture;
    public List<KAMatchType> shapes;
    public Transform shapeWrapper;
    public MeshFilter backgroundMeshFilter;

    public delegate void TextureEvent(Texture2D texture);
    public static event TextureEvent OnShareImageProcessingComplete;
    /// <summary>
    /// Width and height in pixels of the copied image. ReadPixels takes this square from the bottom
    /// left of textureOutput, so the render texture has to be at least 640 by 640.
    /// </summary>
    int imageSize = 640;

    public static Texture2D ShareTexture;
   
    public static void Trigger()
    {
        PersistentInstance<KAShareImageSceneManager>.Instance.TriggerCapture();
    }

    public void TriggerCapture(){
        StartCoroutine(DisableCameraAfterRender());
    }
   
    public static void Setup(){
       PersistentInstance<KAShareImageSceneManager>.Instance.Instance_Setup();
    }

    void Instance_Setup()
    {
        if(Singleton<CHGameManager>.Exists){
            winningType = CHGameManager.Ball.CurrentShape.type;
            SetupBackgroundColors();
        }else{
            winningType = CHMatchType.Red;    
        }
        LoadShape();
        renderCamera.enabled = true;
    }


    IEnumerator DisableCameraAfterRender()
    {
        yield return new WaitForSeconds(0.1f);
        renderCamera.aspect = 1f;
        renderCamera.gameObject.AddComponent<RenderOnceCamera>();
        // setting the aspect ratio to something funky doesn't work, so setting it here after component is added
        renderCamera.aspect = 1f;
        // Waiting for the end of the frame lets the camera finish rendering into textureOutput
        // before its pixels are read.
        yield return new WaitForEndOfFrame();
        OnRenderTextureUpdated();
    }


    void OnRenderTextureUpdated()
    {
        Debug.Log("OnRenderTextureUpdated");
        // A new texture is made on each capture, with a mipmap chain and linear color space.
        shareImageTexture = new Texture2D(imageSize, imageSize, TextureFormat.ARGB32, true, true);
        // ReadPixels reads from the active render texture, so textureOutput is made active for the
        // copy and the active slot is cleared afterwards.
        RenderTexture.active = textureOutput;
        shareImageTexture.ReadPixels(new Rect(0, 0, imageSize, imageSize), 0, 0);
        RenderTexture.active = null;
        StartCoroutine(TriggerCompleteWithDelay(0.1f, shareImageTexture));
    }

    IEnumerator TriggerCompleteWithDelay(float delay, Texture2D texture)
    {
        yield return new WaitForSeconds(delay);
        TriggerOnShareImageProcessingComplete(shareImageTexture);
    }

    void TriggerOnShareImageProcessingComplete(Texture2D texture)
    {
        Debug.Log("TriggerOnShareImageProcessingComplete" + (OnShareImageProcessingComplete == null));
        ShareTexture = texture;
        if (OnShareImageProcessingComplete != null) OnShareImageProcessingComplete(texture);
    }

    void SetupBackgroundColors()
    {
        // Mesh.colors needs one color per vertex, so the gradient array has to match the
        // background mesh's vertex count.
        backgroundMeshFilter.mesh.colors = Singleton<CHGameManager>.Instance.background.GradientColors;
    }

    void LoadShape()
    {
        // Only the first shape whose type matches winningType is loaded. If none matches, the
        // wrapper keeps its current children.
        foreach (var shape in shapes)
        {
            if (shape.type == winningType)
            {
                LoadShapeWithPrefab(shape);
                return;
            }
        }
    }

    void LoadShapeWithPrefab(KAMatchType shapePrefab)
    {
        // Clearing the wrapper first means that repeated Setup calls leave a single shape.
        shapeWrapper.gameObject.RemoveAllChildren();
        Util.InstantiateAsChild(shapePrefab, shapeWrapper, Vector3.zero, shapePrefab.transform.rotation);
    }
}
