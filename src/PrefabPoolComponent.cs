/*
 * A PrefabPool set up in the scene: hands out copies of its prefab, up to capacity at once, all
 * made on the first request and kept under this object while idle. GetGameObject answers null once
 * all are in use. Clear takes every copy back and destroys them; the next request builds a new pool.
 */
using UnityEngine;

public class PrefabPoolComponent : MonoBehaviour {
	public GameObject prefab;
	public int capacity = 10;

	private PrefabPool<Transform> pool;

	private PrefabPool<Transform> Pool {
		get {
			if (pool == null) {
				pool = new PrefabPool<Transform>(prefab.transform, capacity, false, 0, transform);
			}
			return pool;
		}
	}

	public GameObject GetGameObject() {
		return Pool.GetGameObject();
	}

	public void Clear() {
		if (pool != null) {
			pool.Repool();
			pool.Clear();
			pool = null;
		}
	}
}
