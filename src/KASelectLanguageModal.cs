/*
 * Builds one button per language from Language.GetLanguages, once, in Start. It highlights the
 * current language and switches the language when a button is clicked. selectedButton tracks the
 * highlighted button; SetSelectedButton recolours the old and new buttons by comparing each one's
 * language with the current one.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using DORVEZA;
using DORVEZA.UI;

public class KASelectLanguageModal : DORVEZAModal
{
	public GameObject languageButtonPrefab;
	public Transform gridTransform;
	private SelectLanguageButton selectedButton;

	public static void Present()
	{
		DORVEZAScreen.Present<KASelectLanguageModal>(
			"SelectLanguageModal",
			delegate(DORVEZAScreen screen) 
			{ 
				var m = (KASelectLanguageModal)screen;
				m.Show(false); 
				return;
			} );
	}

	void Start()
	{
		Setup();
	}

	void Setup()
	{
		var index = 0;

		foreach (var lang in Language.GetLanguages())
		{
			Debug.Log(lang);
			GameObject languageButtonObject = Instantiate(languageButtonPrefab) as GameObject;
			SelectLanguageButton languageButton = languageButtonObject.GetComponent<SelectLanguageButton>();
			languageButton.Language = lang;
			// Setting parent directly keeps the world transform, so the local scale is reset to
			// one afterwards.
			languageButton.transform.parent = gridTransform;
			languageButton.transform.localScale = Vector3.one;


			var isCurrent = LocalizationSettings.GetLanguageEnum(languageButton.Language) == Language.CurrentLanguage();

			if (isCurrent) {
				SetSelectedButton(languageButton);
			}
			// index is one variable shared by all iterations, so each listener needs its own copy;
			// without it every button would read the final count.
			var languageIndex = index;
			var uiButton = languageButton;
			languageButton.uibutton.onClick.AddListener(() =>
			{
				SelectLanguage(languageIndex, uiButton);
			});

			index++;
		}

	}

	public void SelectLanguage(int languageIndex, SelectLanguageButton pressedButton) {
		// Relies on GetLanguages returning the same order as when the buttons were built.
		var lang = Language.GetLanguages()[languageIndex];
		Language.SwitchLanguage(lang);
		// The language is switched before recolouring, so the old button now compares as not
		// current and loses its highlight.
		SetSelectedButton(pressedButton);
	}

	private void SetSelectedButton(SelectLanguageButton button) {
		// Unity's bool conversion is false both for null and for a destroyed button.
		if (selectedButton) 
		{
			ReloadButtonColor(selectedButton);
		}
		selectedButton = button;
		ReloadButtonColor(selectedButton);
	}

	private void ReloadButtonColor(SelectLanguageButton button) 
	{
		var isCurrent = LocalizationSettings.GetLanguageEnum(button.Language) == Language.CurrentLanguage();
		button.Select(isCurrent);
	}

}
