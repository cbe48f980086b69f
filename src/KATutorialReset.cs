/*
 * Wraps KATutorial.Reset in a component method, e.g. for an inspector-wired event.
 */
using UnityEngine;

public class KATutorialReset : MonoBehaviour {

    public void ResetTutorial() {

        KATutorial.Reset();
    }
}
