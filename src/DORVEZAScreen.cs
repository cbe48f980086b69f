/*
 * A UI screen component that switches its camera, canvas, raycaster and content object on and off
 * together, with optional animation through a sibling DORVEZAScreenTransition component. Show and
 * Hide run the overridable hooks and broadcast messages to child objects, then either hand off to
 * the transition or apply the change at once. When a transition runs, TransitionStart and
 * TransitionComplete finish the camera and content work that Show and Hide leave undone. Opaque
 * screens switch off the scene's main camera while shown and later re-enable that same camera.
 * IsLoaded comes from the GLTUI static list, and Unload removes the entry before destroying the
 * object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class DORVEZAScreen : MonoBehaviour
{
    /// <summary>
    /// Set only by SetContents, so during an animated hide it stays true until
    /// TransitionComplete(false) runs.
    /// </summary>
    public bool IsVisible { get; private set; }

    public GameObject contents;
    public Camera UICamera;
    public Canvas canvas;
    public Graphic container;
    public DORVEZA.Opacity opacity;
    /// <summary>
    /// Read only in Awake, so changing it afterwards has no effect.
    /// </summary>
    public bool keepAliveAcrossScenes = false;
    private GraphicRaycaster graphicsRaycaster;
    private DORVEZAScreenTransition transition;
    public delegate void ScreenVisibilityChangedCallback(bool isVisible);
    /// <summary>
    /// The camera that DisableMainCamera switched off, kept so EnableMainCamera re-enables that
    /// same one even if Camera.main changes meanwhile; null while nothing is disabled.
    /// </summary>
    private Camera backgroundCamera;
    public bool hideOnAwake = true;
    public bool disableContentsWhenInactive = true;
    /// <summary>
    /// Captured in Awake; it is the shown position restored when no transition component exists.
    /// </summary>
    private Vector2 originalAnchoredPosition = Vector2.zero;

    #region - Lifecycle Methods -
    public virtual void OnLoad()
    {
    }
    protected virtual void OnShow()
    {
    }
    protected virtual void OnPreShow()
    {
    }
    protected virtual void OnHide()
    {
    }
    protected virtual void OnUnload()
    {
    }
    protected virtual void OnFocus()
    {
    }
    protected virtual void OnUnfocus()
    {
    }
    public virtual void OnTransitionStart()
    {
    }
    public virtual void OnTransitionComplete()
    {
    }
    public virtual void OnShowTransitionStart()
    {
    }
    public virtual void OnShowTransitionComplete()
    {
    }
    public virtual void OnHideTransitionStart()
    {
    }
    public virtual void OnHideTransitionComplete()
    {
    }
    #endregion

    #region - Computed Properties -

    public GraphicRaycaster GraphicsRaycaster
    {
        get
        {
            // Cached after the first successful lookup; while the canvas has no GraphicRaycaster
            // the lookup repeats on every access and returns null.
            if (graphicsRaycaster == null && canvas != null)
                graphicsRaycaster = canvas.GetComponent<GraphicRaycaster>();

            return graphicsRaycaster;
        }
    }

    public DORVEZAScreenTransition Transition
    {
        get
        {
            if (transition == null && gameObject != null)
            {
                transition = this.gameObject.GetComponent<DORVEZAScreenTransition>();
            }

            return transition;
        }
    }

    protected bool HasTransition {
        get {
            return Transition != null;
        }
    }

    /// <summary>
    /// Only Opaque screens hide the background camera; any other opacity leaves it rendering.
    /// </summary>
    private bool DisableOtherCameras
    {
        get
        {
            return (opacity == DORVEZA.Opacity.Opaque);
        }
    }

    public bool IsLoaded
    {
        get
        {
            return GLTUI.IsScreenLoaded(this);
        }
    }

    #endregion

    #region - Private/Protected Methods -
    /// <summary>
    /// Applies one visibility state to each assigned part and skips null fields. The container
    /// moves only when there is no transition component, parking it one rect height above its
    /// original spot when hidden, e.g. original (0, -50) with height 300 becomes (0, 250).
    /// </summary>
    void SetContents(bool isEnabled)
    {
        if (UICamera != null)
        {
            UICamera.enabled = isEnabled;
        }

        if (contents != null)
        {
            // With disableContentsWhenInactive false, the contents object stays active and only
            // camera, canvas and raycaster are toggled.
            if (disableContentsWhenInactive)
                contents.SetActive(isEnabled);
        }

        if (canvas != null)
        {
            canvas.enabled = isEnabled;
        }

        if (container != null)
        {
            if (isEnabled && !HasTransition)
            {
                container.rectTransform.anchoredPosition = originalAnchoredPosition;
            }
            else if (!isEnabled && !HasTransition)
            {
                container.rectTransform.anchoredPosition = originalAnchoredPosition + new Vector2(0, container.rectTransform.rect.height); 
            }
        }

        if (GraphicsRaycaster != null)
        {
            GraphicsRaycaster.enabled = isEnabled;
        }

        
        IsVisible = isEnabled;
    }

    /// <summary>
    /// Changes input only, not visibility; the next SetContents call overwrites this setting.
    /// </summary>
    public void SetRespondsToEvents(bool respondsToEvents)
    {
        if (GraphicsRaycaster != null)
        {
            GraphicsRaycaster.enabled = respondsToEvents;
        }
    }
    #endregion

    #region - Built-in Overridable Methods -

    void Awake()
    {
        if (keepAliveAcrossScenes)
        {
            DontDestroyOnLoad(this);
        }

        if (container != null)
        {
            originalAnchoredPosition = container.rectTransform.anchoredPosition;
        }

        // Runs before OnAwake so subclasses already see the initial visibility applied; with the
        // default hideOnAwake the screen starts hidden.
        SetContents(! hideOnAwake);
        OnAwake();
    }

    protected virtual void OnAwake()
    {
    }

    public void Show(bool skipTransition = false)
    {
        // Contents are enabled between the pre-show and show notifications, so OnShow and
        // OnScreenShow receivers run with the UI active. The main camera is switched off here only
        // without a transition; with one, TransitionComplete(true) does it.
        BroadcastMessage("OnScreenPreShow", SendMessageOptions.DontRequireReceiver);
        OnPreShow();
        SetContents(true);
        OnShow();
        BroadcastMessage("OnScreenShow", SendMessageOptions.DontRequireReceiver);

        if (HasTransition && ! skipTransition)
        {
            Transition.Show();
        }
        else if(DisableOtherCameras)
        {
            DisableMainCamera();
        }
            
    }

    public void Show(float delay, bool skipTransition = false, bool delayInRealTime = true)
    {
        // Returns at once; the coroutine belongs to this component and stops if its GameObject is
        // deactivated or destroyed before the delay ends.
        StartCoroutine(this.ShowWithDelay(delay, skipTransition, delayInRealTime));
    }

    private IEnumerator ShowWithDelay(float delay, bool skipTransition = false, bool delayInRealTime = true)
    {
        if (delayInRealTime)
        {
            yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(delay));
        }
        else
        {
            // WaitForSeconds uses scaled game time, so Time.timeScale stretches this delay.
            yield return new WaitForSeconds(delay);
        }

        this.Show(skipTransition);
    }

    public void Hide(float delay, bool skipTransition = false)
    {
        StartCoroutine(this.HideWithDelay(delay, skipTransition));
    }

    private IEnumerator HideWithDelay(float delay, bool skipTransition = false)
    {
        // Waits in scaled game time; there is no real-time option as in ShowWithDelay.
        yield return new WaitForSeconds(delay);
        this.Hide(skipTransition);
    }

    public void Hide(bool skipTransition = false)
    {
        // OnHide and the broadcast run while contents are still enabled. With a transition,
        // contents stay on and the camera stays off here; TransitionStart(false) restores the
        // camera and TransitionComplete(false) disables the contents.
        this.OnHide();
        BroadcastMessage("OnScreenHide", SendMessageOptions.DontRequireReceiver);

        if (HasTransition && ! skipTransition)
        {
            Transition.Hide();
        }
        else
        {
            if(DisableOtherCameras)
            {
                EnableMainCamera();
            }

            SetContents(false);
        }
            
    }

    public void SetVisible(bool isVisible, bool skipTransition = false)
    {
        if (isVisible)
        {
            Show(skipTransition);
        }
        else
        {
            Hide(skipTransition);
        }
    }

    /// <summary>
    /// Focus loss and pause both route to OnUnfocus and their reversals to OnFocus, so overrides
    /// may receive the same hook more than once in a row.
    /// </summary>
    private void OnApplicationFocus(bool applicationFocus)
    {
        if (applicationFocus)
        {
            OnFocus();
        }
        else
        {
            OnUnfocus();
        }
    }

    private void OnApplicationPause(bool applicationPaused)
    {
        if (applicationPaused)
        {
            OnUnfocus();
        }
        else
        {
            OnFocus();
        }
    }

    #endregion

    #region - Public API -
    public static void Present<T>(string sceneName, GLTUIScreenLoaded screenLoadedCallback) where T : DORVEZAScreen
    {
        // The screen reaches the caller only when a callback was supplied.
        DORVEZAScreenLoader.FetchScreen<T>(sceneName, delegate(DORVEZAScreen screen)
        {
            if (screenLoadedCallback != null)
                screenLoadedCallback(screen);
        });
    }

    /// <summary>
    /// OnUnload runs while the screen is still in the GLTUI list; Destroy takes effect after the
    /// current frame's update, so the object stays usable for the rest of this call.
    /// </summary>
    public void Unload()
    {
        this.OnUnload();

        GLTUI.RemoveScreenIfLoaded(this);

        Destroy(gameObject);
    }

    public void TransitionStart(bool show = true)
    {

        OnTransitionStart();

        if(show)
        {
            OnShowTransitionStart();
        }
        else
        {
            OnHideTransitionStart();

            // On hide the background camera returns at the start, so it renders behind the screen
            // while it animates out.
            if(DisableOtherCameras)
            {
                EnableMainCamera();
            }
        }
    }

    public void TransitionComplete(bool show = true)
    {
        OnTransitionComplete();

        if(show)
        {
            OnShowTransitionComplete();

            // On show the background camera goes off only after the animation ends, so it stays
            // visible behind the screen meanwhile.
            if(DisableOtherCameras)
            {
                DisableMainCamera();
            }
        }
        else
        {
            OnHideTransitionComplete();
            SetContents(false);
        }
    }

    void DisableMainCamera()
    {
        // Looks up Camera.main only when nothing is held, so a repeated call cannot replace the
        // stored, already disabled camera with whatever Camera.main now returns.
        if(backgroundCamera == null)
        {
            backgroundCamera = Camera.main;
        }

        if(backgroundCamera != null)
        {
            backgroundCamera.enabled = false;
        }
    }

    void EnableMainCamera()
    {
        if(backgroundCamera != null)
        {
            backgroundCamera.enabled = true;

            // Cleared so the next DisableMainCamera looks up Camera.main afresh.
            backgroundCamera = null;
        }
    }
    #endregion

}
