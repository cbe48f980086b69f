/*
 * Rotates this object by minus speed degrees about z every frame, so the spin rate follows the
 * frame rate.
 */
using UnityEngine;

public class UIRotator : MonoBehaviour {
    public float speed;
    
    void Update() {
        float degrees = speed * -1;
        transform.Rotate(new Vector3(0f, 0f, degrees));
    }
}
