using UnityEngine;

public class DebugVersionNumber : MonoBehaviour {

	bool valid = false;
	string versionString = string.Empty;
	Rect labelRect;
	// slightly larger for drop shadow effect
	Rect labelDropShadowRect;

	void Awake () {

		// destroy if there is more than one of these
		var instances = FindObjectsOfType<DebugVersionNumber>();
		if (instances.Length > 1) {
			Destroy(gameObject);
			return;
		}
		// find the build number
		try {
			versionString = CurrentBundleVersion.version;
			valid = true;
		} catch(System.Exception) {
			valid = false;
		} finally {
			if (valid) {
				labelRect = new Rect (0, Screen.height - 20, 100, 20);
				labelDropShadowRect = new Rect (1, Screen.height - 19, 100, 20);
				DontDestroyOnLoad(this);
			}
		}
	}
}
