/*
 * At start, hides the renderer of every object tagged Physics unless showColliders is set. Objects
 * without a renderer are skipped.
 */
using UnityEngine;

public class CHPhysicsDebug : MonoBehaviour {
    public bool showColliders;

    // Use this for initialization
    void Start() {
        GameObject[] objects = GameObject.FindGameObjectsWithTag ("Physics");

        if (!showColliders && objects.Length > 0) {
            foreach (GameObject sprite in objects) {
                Renderer renderer = sprite.GetComponent<Renderer>();
                if (renderer != null) {
                    renderer.enabled = false;
                }
            }
        }
    }
}
