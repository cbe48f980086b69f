/*
 * Takes values for a grid canvas from grid points, world or 2D positions, float coordinates or
 * integer cells, and can fill a radius. It also accepts affectors and logs the data at a position.
 */
using UnityEngine;

public interface ITriGridAffectorCanvas {
	float MaxCellValue { get; }

	void AddValue(TriGridPoint point);

	void AddValue(TriGridPoint point, Vector2 offset);

	void AddValue(Vector3 worldPosition, float value=0);

	void AddValue(Vector2 position, float value=0);

	void AddValue(float x, float y, float value=0);

	void AddValue(int x, int y, float value);

	void SetValuesInRadius(Vector2 position, float radius, float value);

	void AddAffector(TriGridAffector affector);

	void LogDataAtPosition(Vector3 position);
}
