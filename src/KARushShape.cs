/*
 * Loads the assigned hat and makes it visible on Awake.
 */
using UnityEngine;

public class KARushShape : MonoBehaviour
{
    public KAHat hat;

    void Awake()
    {
        hat.LoadHat();
        hat.SetVisible(true);
    }
}
