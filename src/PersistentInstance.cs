/*
 * Gives a MonoBehaviour type T one instance that lives across scene loads. The first instance to
 * wake keeps its object through later loads and runs Setup; any later copy (say, from the same
 * scene loaded again) destroys its own object. Instance finds the instance when none has woken yet.
 */
using UnityEngine;

public class PersistentInstance<T> : MonoBehaviour where T : MonoBehaviour {
	static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<T>();
			}
			return instance;
		}
	}

	public static bool Exists {
		get {
			return Instance != null;
		}
	}

	void Awake() {
		if (instance != null && instance != this) {
			Destroy(gameObject);
			return;
		}

		instance = this as T;
		DontDestroyOnLoad(gameObject);
		Setup();
	}

	protected virtual void Setup() {
	}
}
