/*
 * A value placed at a 2D position, which a tri-grid canvas adds into the cells around it.
 */
using UnityEngine;

[System.Serializable]
public class TriGridPoint {
	public Vector2 Position;
	public float Value;
}
