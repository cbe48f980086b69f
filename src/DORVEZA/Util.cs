/*
 * Instantiation helpers that keep the prefab's type: a copy placed in the world, or placed as a
 * child of a parent at a local position.
 */
using UnityEngine;

namespace DORVEZA
{
	public static class Util
	{
		public static T Instantiate<T>(T prefab, Vector3 position, Quaternion rotation) where T : Component
		{
			return (T)Object.Instantiate(prefab, position, rotation);
		}

		public static T InstantiateAsChild<T>(T prefab, Transform parent, Vector3 localPosition, Quaternion rotation) where T : Component
		{
			T instance = (T)Object.Instantiate(prefab);
			instance.transform.SetParent(parent, false);
			instance.transform.localPosition = localPosition;
			instance.transform.rotation = rotation;
			return instance;
		}
	}
}
