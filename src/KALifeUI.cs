/*
 * Shows the life count as text such as "2/3 Lives", refreshed once a second.
 */
using UnityEngine;
using System.Collections;
using DORVEZA.UI;
using DORVEZA;

public class KALifeUI : GLUIWidget {
	
	void Start ()
	{
		KALifeManager.Initialise();
		StartCoroutine(UpdateUI());
	}
	
	IEnumerator UpdateUI()
	{
		while (true)
		{
			Text.text = KALifeManager.GetSimpleMessage();
			yield return new WaitForSeconds(1f);
		}
	}
}
