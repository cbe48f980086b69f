/*
 * A label that shows a saved number kept in DORVEZABasicData under dataKey (a high score, a
 * count). UpdateAllValues refreshes every such label that is live.
 */
using UnityEngine;
using DORVEZA.UI;

public class UIBasicData : GLUIWidget
{
	public string dataKey = string.Empty;

	public static void UpdateAllValues()
	{
		foreach (UIBasicData data in FindObjectsOfType<UIBasicData>())
		{
			data.UpdateValue();
		}
	}

	void UpdateValue()
	{
		if (Text == null)
		{
			return;
		}

		int value;
		DORVEZABasicData.GetValue(dataKey, out value);
		Text.text = value.ToString();
	}
}
