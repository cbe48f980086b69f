/*
 * Loads a scene in the background: after a delay of real seconds it starts the asynchronous
 * load (replacing the open scenes, or added to them with additive), and calls back once the scene
 * is in. A hidden loader object, kept across the load, runs it and then removes itself.
 */
using System.Collections;
using UnityEngine;

public static class AsyncSceneLoader {
	/// scene: the scene's name. onStart: real seconds to wait before the load starts.
	/// onComplete: called once the scene is loaded. additive: keep the open scenes.
	public static void Load(string scene, float onStart = 0f, Callback onComplete = null, bool additive = false) {
		var loaderObject = new GameObject("AsyncSceneLoader");
		loaderObject.hideFlags = HideFlags.HideAndDontSave;
		Object.DontDestroyOnLoad(loaderObject);
		loaderObject.AddComponent<Loader>().StartCoroutine(LoadRoutine(loaderObject, scene, onStart, onComplete, additive));
	}

	static IEnumerator LoadRoutine(GameObject loaderObject, string scene, float delay, Callback onComplete, bool additive) {
		if (delay > 0f) {
			yield return CoroutineUtil.WaitForRealSeconds(delay);
		}
		yield return additive ? Application.LoadLevelAdditiveAsync(scene) : Application.LoadLevelAsync(scene);
		Object.Destroy(loaderObject);
		if (onComplete != null) {
			onComplete();
		}
	}

	class Loader : MonoBehaviour {
	}
}
