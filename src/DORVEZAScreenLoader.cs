/*
 * Loads the game's screens. Placed in a scene, it loads the screens listed in screens one after
 * another as soon as it wakes, telling each registered responder the share loaded after every
 * screen and then that loading is complete; ScreensLoaded is false while such a list is loading.
 * The screens it loads serve the whole game (their scenes keep them alive), so it stops GLTUI from
 * forgetting screens when the level changes. FetchScreen hands over the screen of a type, loading
 * its scene first if no such screen is loaded, and loads each scene once however often it is asked.
 */
using UnityEngine;
using System.Collections.Generic;

public class DORVEZAScreenLoader : MonoBehaviour
{
	public List<DORVEZAScreenInformation> screens = new List<DORVEZAScreenInformation>();

	static int listsLoading = 0;
	static List<IGLTScreenLoaderProgressResponder> responders = new List<IGLTScreenLoaderProgressResponder>();

	[System.NonSerialized]
	int nextScreenIndex;

	public static bool ScreensLoaded {
		get {
			return listsLoading == 0;
		}
	}

	public static void RegisterResponder(IGLTScreenLoaderProgressResponder responder)
	{
		responders.Add(responder);
	}

	public static void FetchScreen<T>(string sceneName, GLTUIScreenLoaded callback) where T : DORVEZAScreen
	{
		T screen = GLTUI.GetScreen<T>();
		if (screen != null)
		{
			callback(screen);
			return;
		}

		GLTUI.FetchScreen<T>(delegate(DORVEZAScreen loadedScreen) {
			callback(loadedScreen);
		});

		if (GLTUIScreenLoader.IsLoading(typeof(T)))
		{
			return;
		}

		if (!GLTUI.IsScreenRegistered<T>())
		{
			GLTUI.LoadScreen<T>(sceneName, null);
		}
		else
		{
			// Loaded before, but gone with its scene: GLTUI.LoadScreen skips registered types.
			GameObject loaderObject = new GameObject("GLTUIScreenLoader - " + sceneName);
			loaderObject.AddComponent<GLTUIScreenLoader>().Setup(sceneName, null, typeof(T), ThreadPriority.Normal);
		}
	}

	void Awake()
	{
		listsLoading++;
		GLTUI.SetClearScreensOnSceneChange(false);
		nextScreenIndex = 0;
		LoadNextScreen();
	}

	void LoadNextScreen()
	{
		while (nextScreenIndex < screens.Count)
		{
			DORVEZAScreenInformation information = screens[nextScreenIndex];
			System.Type screenType = information.ScreenType;

			if (screenType != null && GLTUI.IsScreenRegistered(screenType))
			{
				// Already loaded (or loading) elsewhere: GLTUI will not load it again.
				OnListScreenLoaded(null);
				continue;
			}

			GLTUI.LoadScreen(information, OnListScreenLoaded);
			return;
		}

		listsLoading--;
		IGLTScreenLoaderProgressResponder[] waiting = responders.ToArray();
		responders.Clear();
		foreach (IGLTScreenLoaderProgressResponder responder in waiting)
		{
			responder.OnScreenLoadComplete();
		}
	}

	void OnListScreenLoaded(DORVEZAScreen screen)
	{
		nextScreenIndex++;

		float progress = (float)nextScreenIndex / screens.Count;
		foreach (IGLTScreenLoaderProgressResponder responder in responders.ToArray())
		{
			responder.OnScreenLoaded(progress);
		}

		if (screen != null)
		{
			LoadNextScreen();
		}
	}
}
