/*
 * Draws an immediate-mode debug panel with a button that loads the game-select scene, followed by
 * labels for screen DPI, size, target frame rate and current resolution. OnGUI redraws this on
 * every GUI event.
 */
using UnityEngine;

public class ScreenInfoDump : MonoBehaviour {

	void OnGUI () {
		if (GUILayout.Button ("Main Menu")) {
			Application.LoadLevel(KAScene.KAScene_GameSelect);
		}
		GUILayout.Label("DPI: " + Screen.dpi.ToString());
		GUILayout.Label("Width: " + Screen.width.ToString());
		GUILayout.Label("Height: " + Screen.height.ToString());
		GUILayout.Label("TargetFPS: " + Application.targetFrameRate.ToString());
		CreateResolutionLabel (Screen.currentResolution, "Current Resolution");
	}

	void CreateResolutionLabel (Resolution resolution, string caption) {
		GUILayout.Label(caption + ": (" + resolution.width.ToString()
		                + "x" + resolution.height.ToString()
		                + ") @" + resolution.refreshRate.ToString());
		
	}
	
}
