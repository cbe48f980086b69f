/*
 * Shows one language choice as a flag button: setting Language stores the language string and
 * loads the matching flag sprite from Resources, adding an -hd suffix on HD screens. Highlight and
 * selection are shown by switching the shadow and the background image on or off.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectLanguageButton : MonoBehaviour {
	public Image languageIcon;
	public Button uibutton;
	public Image backgroundImage;
	public Shadow shadow;
    
	private string _language;
	public string Language {
        set {
            _language = value;
            // The icon is reloaded on every assignment, even when the same language is set again.
            languageIcon.sprite = IconForLanguage(Language);
        }
        get {
            return _language;
        }
    }
    
    /// <summary>
    /// Maps the language string through LocalizationSettings to a code, then picks a flag file
    /// name; e.g. EN on an HD screen loads Sprites/UI/Locale Flags/US-hd. A code with no case, or a
    /// file Resources cannot find, yields null, and the setter assigns that null sprite to the
    /// icon.
    /// </summary>
    private Sprite IconForLanguage(string language) {
        Sprite icon = null;
		LanguageCode langCode = LocalizationSettings.GetLanguageEnum(language);
        string path = "Sprites/UI/Locale Flags/";
        string hd = DORVEZAScreenData.IsHD? "-hd" : string.Empty;
        switch (langCode) {
		case LanguageCode.EN:
                icon = Resources.Load<Sprite>(path + "US" + hd);
            break;
		case LanguageCode.FR:
                icon = Resources.Load<Sprite>(path + "FR" + hd);
            break;
		case LanguageCode.DE:
                icon = Resources.Load<Sprite>(path + "DE" + hd);
            break;
		case LanguageCode.EN_GB:
                icon = Resources.Load<Sprite>(path + "GB" + hd);
            break;
		case LanguageCode.ES:
                icon = Resources.Load<Sprite>(path + "ES" + hd);
            break;
		case LanguageCode.JA:
                icon = Resources.Load<Sprite>(path + "JA" + hd);
            break;
		case LanguageCode.KO:
                icon = Resources.Load<Sprite>(path + "KO" + hd);
            break;
		case LanguageCode.SV:
                icon = Resources.Load<Sprite>(path + "SV" + hd);
			break;
		case LanguageCode.ZH:
			icon = Resources.Load<Sprite>(path + "ZH" + hd);
			break;
		case LanguageCode.ZH_TW:
			icon = Resources.Load<Sprite>(path + "ZH_TW" + hd);
			break;
		case LanguageCode.ZH_HK:
			icon = Resources.Load<Sprite>(path + "ZH_HK" + hd);
			break;
        default:
                break;
        }
        
        return icon;
    }
    
    // Highlighting is actually reversed shadows
    public void OnHighlight(bool highlighted) {
		shadow.enabled = !highlighted;
    }
    
    public void Select(bool select) {
        backgroundImage.enabled = select;
    }
}
