using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class KAiAdBanner : iAdBanner
{
    public RectTransform siblingPanel;
    public Sprite editorBannerSprite;
    private Image _image;
    public Image m_image
    {
        get
        {
            if(_image == null)
            {
                _image = GetComponent<Image>();
            }
            return _image;
        }
    }

    public void OnScreenShow()
    {
        Debug.Log("OnScreenShow");

        SetBannerColor(Color.blue);

        //if settings isn't full game when setting up iAds, they will be setup
        //the only time they won't be setup is if they are full game
        if (!KASettings.FullGame || KANO.Build.AlwaysDisplayIAds)
        {
            SetupBanner();
        }
    }

    public void OnScreenHide()
    {
        Debug.Log("OnScreenHide");

        SetBannerColor(Color.red);

        RemoveBanner();
    }

    #region Callbacks

    // Click event is called after the banner view is clicked. This event occurs before presenting modal content.
    protected override void OnClick()
    {
        DORVEZA.Analytics.Manager.LogEvent(KANO.Analytics.iAdClicked, 1.0f, 1);
    }

    // Load event is called after the banner view has loaded
    protected override void OnLoad()
    {
        Debug.Log("BANNER LOAD CALLBACK - " + Time.time);
        DORVEZA.Analytics.Manager.LogEvent(KANO.Analytics.iAdLoaded, 1.0f, 1);

        SetBannerColor(Color.yellow);

        //make banner visible
        SetBannerVisibility(true);

        AdjustSiblingPanel();
    }

    // BannerVisibilityChanged event is called after the banner view changes visibility
    protected override void OnBannerVisibilityChanged(bool isVisible)
    {
        m_image.sprite = (isVisible) ? editorBannerSprite : null;
    }

    #endregion

    //private methods
    private void AdjustSiblingPanel()
    {
        Vector2 position = new Vector2(0.0f, -Height);
        Vector2 size = new Vector2(0.0f, -Height * 2.0f);
        siblingPanel.anchoredPosition = position;
        siblingPanel.sizeDelta = size;
    }

    private void SetBannerColor(Color color)
    {
        m_image.color = DORVEZAColor.Set(color, null, null, null, 0.3f);
    }
}
