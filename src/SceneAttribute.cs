/*
 * An empty PropertyAttribute that only tags a field for editor drawing.
 */
using UnityEngine;

public class SceneAttribute : PropertyAttribute
{
    public SceneAttribute() { }
}
