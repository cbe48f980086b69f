using UnityEngine;

/// <summary>
/// Names cell shapes with fixed values that are not contiguous, and None is zero.
/// </summary>
public enum TriGridShape {
	None = 0,
	Triangle_BL = 2,
	Triangle_BR = 3,
	Triangle_TL = 4,
	Triangle_TR = 5,
	Square = 7
};
