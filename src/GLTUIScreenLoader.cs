/*
 * Loads one screen scene next to the current one (additively, in the background) and hands its
 * screen over: the screen is the DORVEZAScreen (of the asked type, if one was given) that the
 * loaded scene brought, that is, one that was not live before the load and is not yet registered
 * with GLTUI. The loader registers it with GLTUI, calls its OnLoad, then the callback and GLTUI's
 * waiting callbacks, and removes its own object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GLTUIScreenLoader : MonoBehaviour
{
	[System.NonSerialized]
	string sceneLabel;
	[System.NonSerialized]
	System.Type screenType;
	[System.NonSerialized]
	GLTUIScreenLoaded callback;
	[System.NonSerialized]
	List<DORVEZAScreen> screensBefore;

	/// <summary>
	/// True while a loader for a screen of that type is running.
	/// </summary>
	public static bool IsLoading(System.Type type)
	{
		foreach (GLTUIScreenLoader loader in FindObjectsOfType<GLTUIScreenLoader>())
		{
			if (loader.screenType == type)
			{
				return true;
			}
		}

		return false;
	}

	public void Setup(string sceneName, GLTUIScreenLoaded callback, System.Type type, ThreadPriority threadingPriority)
	{
		Begin(sceneName, callback, type);
		Application.backgroundLoadingPriority = threadingPriority;
		StartCoroutine(WaitForLoad(Application.LoadLevelAdditiveAsync(sceneName)));
	}

	public void Setup(int sceneIndex, GLTUIScreenLoaded callback, System.Type type, ThreadPriority threadingPriority)
	{
		Begin(sceneIndex.ToString(), callback, type);
		Application.backgroundLoadingPriority = threadingPriority;
		StartCoroutine(WaitForLoad(Application.LoadLevelAdditiveAsync(sceneIndex)));
	}

	void Begin(string sceneLabel, GLTUIScreenLoaded callback, System.Type type)
	{
		this.sceneLabel = sceneLabel;
		this.callback = callback;
		screenType = type;
		screensBefore = new List<DORVEZAScreen>(FindObjectsOfType<DORVEZAScreen>());
	}

	IEnumerator WaitForLoad(AsyncOperation operation)
	{
		yield return operation;

		DORVEZAScreen screen = FindLoadedScreen();
		if (screen == null)
		{
			Debug.LogError("GLTUIScreenLoader - scene '" + sceneLabel + "' holds no new screen" + (screenType != null ? " of type " + screenType : ""));
		}
		else
		{
			// Screens destroyed with their scenes leave dead entries; they go before the new one.
			GLTUI.loadedScreens.RemoveAll(loaded => loaded == null);
			GLTUI.AddScreen(screen);
			screen.OnLoad();

			if (callback != null)
			{
				callback(screen);
			}
			GLTUI.OnScreenLoaded(screen);
		}

		screenType = null;
		Destroy(gameObject);
	}

	DORVEZAScreen FindLoadedScreen()
	{
		foreach (DORVEZAScreen screen in FindObjectsOfType<DORVEZAScreen>())
		{
			if (screensBefore.Exists(before => ReferenceEquals(before, screen)) || GLTUI.IsScreenLoaded(screen))
			{
				continue;
			}

			if (screenType == null || screenType.IsInstanceOfType(screen))
			{
				return screen;
			}
		}

		return null;
	}
}
