/* Stand-in for the localisation plug-in: LocalizeLabel, a component that sets its Text to the text of
 * `key` in `sheet` for the current language, when it starts, when UpdateText is called and when the
 * language changes. */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LocalizeLabel : MonoBehaviour {
	public string key;
	public string sheet;

	void Start() {
		UpdateText();
	}

	public void UpdateText() {
		Text label = GetComponent<Text>();
		if (label == null || string.IsNullOrEmpty(key)) {
			return;
		}
		label.text = Language.Get(key, sheet);
	}

	void ChangedLanguage(LanguageCode code) {
		UpdateText();
	}
}
