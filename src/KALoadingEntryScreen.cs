/*
 * Boot screen that waits a tenth of a second, then loads the scene named LoadingScreen.
 */
using UnityEngine;
using System.Collections;

public class KALoadingEntryScreen : DORVEZAScreen
{
	private void Start()
	{
		StartCoroutine(Test());
	}

	private IEnumerator Test()
	{
		// need atleast one frame so all persistents are initialized
		yield return new WaitForSeconds(0.1f);
		Application.LoadLevel("LoadingScreen");
	}
}
