/*
 * Opens the studio's pages on social networks in the browser.
 */
using UnityEngine;

public static class DORVEZAOpenURL
{
	public static void OpenFacebookProfile(string profileId)
	{
		Application.OpenURL("https://www.facebook.com/" + profileId);
	}

	public static void OpenTwitterProfile(string handle)
	{
		Application.OpenURL("https://twitter.com/" + handle);
	}
}
