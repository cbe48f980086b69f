/*
 * Hands out GameObjects from a pool, placed and rotated as given, and takes them back, repools or
 * clears them.
 */
using UnityEngine;

public interface IPrefabPool {
	// Property
	bool IsStatic { get; }

	// Methods
	void Repool();
	void Clear();
	void RemoveGameObject(GameObject removeObject);
	GameObject GetGameObject();
	GameObject GetGameObject(Vector3 position);
	GameObject GetGameObject(Vector3 position, Quaternion rotation);
}
