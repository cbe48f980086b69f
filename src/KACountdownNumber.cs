/*
 * Shows a countdown starting at startNumber in the required Text. Each DecrementCounter call
 * lowers the number. At zero, it blanks the text, invokes the callback set by SetCallback and
 * passes its GameObject to PrefabPool.Destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using DORVEZA.UI;
using DORVEZA.Extensions.UGUI_;

[RequireComponent(typeof(Text))]
public class KACountdownNumber : GLUIWidget 
{
	public int startNumber = 3;

	public delegate void CountdownComplete();

	Text textField = null; 

	int currentNumber = 0; 

	CountdownComplete callback;

	/// <summary>
	/// Looks up the Text component once and caches it, logging an error if it is absent.
	/// </summary>
	public Text Text
	{
		get
		{
			if(textField == null)
			{
				textField = GetComponent<Text>();

				if(textField == null)
				{
					Debug.LogError("UnityEngine.UI.Text missing");
				}
			}

			return textField; 
		}
	}

	// Use this for initialization
	void Start () 
	{
		OnSpawn();
	}

	void OnSpawn()
	{
		currentNumber = startNumber;
		UpdateText();
	}

	public void DecrementCounter()
	{
		currentNumber --;

		// With startNumber 3, successive calls show 2, then 1, and the third call finishes the
		// countdown.
		if(currentNumber > 0)
		{
			UpdateText();
		}
		else
		{
			Text.text = string.Empty;

			if(callback != null)
				callback();
			
			PrefabPool.Destroy(gameObject, 0.0f);
		}
	}

	void UpdateText()
	{
		Text.text = currentNumber.ToString();
	}

	public void SetCallback(CountdownComplete callback)
	{
		this.callback = callback;
	}
}
