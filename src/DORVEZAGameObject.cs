/*
 * GameObject extension available everywhere: the object's component of a type, added first if
 * it has none.
 */
using UnityEngine;

public static class DORVEZAGameObject {
	public static T GetAddComponent<T>(this GameObject gameObject) where T : Component {
		T component = gameObject.GetComponent<T>();
		if (component == null) {
			component = gameObject.AddComponent<T>();
		}
		return component;
	}
}
