/*
 * Writes GetText's string into the required UI Text on Awake and on each ChangedLanguage call,
 * then notifies other components on the same GameObject.
 */
using DORVEZA;
using UnityEngine;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;

[RequireComponent(typeof(Text))]
public class IAPLabel : MonoBehaviour
{
	[Header("IAP Settings")]
	public string productId = "product_id";

	Text _text;
	public Text text
	{
		get
		{
			if(_text == null){ _text = GetComponent<Text>(); }
			return _text;
		}
	}

	protected string GetText()
	{
		return string.Empty;
	}

	void Awake()
	{
		UpdateText();
	}

	public void UpdateText()
	{
		text.text = GetText();
		// DontRequireReceiver lets SendMessage pass quietly when no component on this GameObject
		// handles OnTextUpdated.
		SendMessage("OnTextUpdated", SendMessageOptions.DontRequireReceiver);
	}

	//--------------------------------------
	// Event Handlers
	//--------------------------------------	
	
	public void ChangedLanguage(LanguageCode code)
	{
		UpdateText();
	}
}
