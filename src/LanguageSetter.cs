/*
 * Draws a 100 by 220 scroll list with one button per name from Language.GetLanguages; a click
 * passes that name to Language.SwitchLanguage.
 */
using UnityEngine;

public class LanguageSetter : MonoBehaviour {

	private Vector2 scrollView;

	private void OnGUI(){

		// Storing the result keeps the scroll position between OnGUI calls.
		scrollView = GUILayout.BeginScrollView (scrollView,GUILayout.Height(220),GUILayout.Width(100));

		foreach (string l in Language.GetLanguages()) {
			GUILayout.BeginHorizontal ();
			GUILayout.Space (20);

			if (GUILayout.Button (l,GUILayout.Width(60))) {
				Language.SwitchLanguage (l);
			}
			GUILayout.EndHorizontal ();
		}
		GUILayout.EndScrollView ();
	}
	
}
