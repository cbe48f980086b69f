/*
 * Base component for a banner whose Height is 66 on tablets and 50 otherwise. SetBannerVisibility
 * forwards to the virtual OnBannerVisibilityChanged, and OnClick and OnLoad are empty virtual
 * hooks for subclasses. SetupBanner only writes a log line, and RemoveBanner has an empty body.
 */
using UnityEngine;
 
public class iAdBanner:MonoBehaviour
{
    public bool dontDestroy = false;
    public float Height
    {
        get {
            return (DORVEZADevice.IsTablet()) ? 66f : 50f;
        }
    }

    protected void SetBannerVisibility (bool isVisible)
    {
		OnBannerVisibilityChanged (isVisible);
    }
	
	protected virtual void OnBannerVisibilityChanged (bool isVisible)
	{
	}
 
    protected void SetupBanner ()
    {
		Debug.Log ("iAdBanner - Setup");
    }
 
    protected void RemoveBanner ()
    {
    }
	
	protected virtual void OnClick ()
	{
	}
	
	protected virtual void OnLoad ()
	{
	}
}
