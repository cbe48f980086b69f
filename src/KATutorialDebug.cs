/*
 * Draws a label along the bottom of the screen on each GUI pass, showing KATutorialManager's two
 * fireball-spawning flags.
 */
using UnityEngine;

public class KATutorialDebug : MonoBehaviour {

    Rect? _labelRect = null;
    Rect labelRect {
        get {
            // The rectangle is built from the screen size at first use and reused after that.
            _labelRect = _labelRect ?? new Rect(100, Screen.height - 20, Screen.width - 100, 20);
            return _labelRect.Value;
        }
    }


    void OnGUI() {
        GUI.Label(labelRect, string.Format("Disabled: {0} -- Forced: {1}",
            KATutorialManager.DisableFireballSpawning,
            KATutorialManager.ForceFireballSpawn));
    }
}
