/*
 * Exposes one method that shakes the game camera along X and Z, with amount 2, for half a second.
 */
using UnityEngine;

public class KAEruptionShapeLaunchAnimation : MonoBehaviour
{
    public void HitScreen()
    {
        CHGameCamera.ShakeCamera(new Vector3(2.0f, 0.0f, 2.0f), 0.5f);
    }
}
