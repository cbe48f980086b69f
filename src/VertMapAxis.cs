/*
 * Picks which axis pair, XY or XZ, a vertex map uses.
 */
using UnityEngine;

public enum VertMapAxis
{
	XY,
	XZ
}
