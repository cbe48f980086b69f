/*
 * Exposes the intro animation controller through one public field.
 */
using UnityEngine;

public class KAGameIntro : MonoBehaviour
{
    public KAGameIntroAnimationController AnimationController;
}
