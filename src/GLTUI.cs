/*
 * Static registry of loaded screens and pending screen requests shared by the whole UI. Screens
 * enter loadedScreens through AddScreen and are found by exact runtime type; FetchScreen answers
 * at once when a screen is present and otherwise queues its callback until OnScreenLoaded reports
 * a screen of that type. The LoadScreen overloads register a type before spawning a loader object,
 * so a type already registered is not loaded again. ClearScreens empties the screen and type lists
 * unless persistence was switched on.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GLTUI
{
    /// <summary>
    /// Public and mutable; entries can be destroyed Unity objects, which is why the loops below
    /// test for null.
    /// </summary>
    public static List<DORVEZAScreen> loadedScreens = new List<DORVEZAScreen>();
    private static GLTUIHelper sceneChangeHelper = null;
    /// <summary>
    /// Types whose load has started; CreateScreenLoader checks it so a type is not loaded twice.
    /// </summary>
    private static List<System.Type> screenTypesLoaded = new List<System.Type>();

    /// <summary>
    /// Callbacks waiting for a screen type that was not yet loaded when FetchScreen was called.
    /// </summary>
    private static List<GLTUIScreenFunc> screenFuncs = new List<GLTUIScreenFunc>();
    private static bool clearScreensOnSceneChange = true;

    public static void SetClearScreensOnSceneChange(bool clearScreens)
    {
        clearScreensOnSceneChange = clearScreens;
    }

    public static void AddScreen(DORVEZAScreen screen)
    {
        // The helper is created once and only while clearing is enabled, recording the scene index
        // at that moment; ClearScreens drops the reference so the next AddScreen creates a fresh
        // one.
        if(sceneChangeHelper == null && clearScreensOnSceneChange)
        {
            sceneChangeHelper = (new GameObject() {
                name="GLUIHelper"
            }).AddComponent<GLTUIHelper>();

            sceneChangeHelper.LevelId = Application.loadedLevel;
        }

        // No duplicate check: adding the same screen twice keeps two entries, and
        // RemoveScreenIfLoaded removes one per call.
        loadedScreens.Add(screen);
    }

    public static T GetScreen<T>() where T : DORVEZAScreen
    {
        foreach(DORVEZAScreen screen in loadedScreens)
        {
            // Exact type match, so a subclass instance is not returned for T; the first match in
            // list order wins.
            if(screen.GetType() == typeof(T))
            {
                return (T)screen;
            }
        }

        return null;
    }

    /// <summary>
    /// Unlike FetchScreen, an absent screen means the callback is dropped, not queued.
    /// </summary>
    public static void LazyGet<T>(GLTUIScreenCallback callback) where T : DORVEZAScreen
    {
        T screen = GLTUI.GetScreen<T>();
        if(screen != null)
        {
            callback(screen);
        }
    }

    public static void LazySetVisible<T>(bool isVisible = true, bool immediate = true) where T : DORVEZAScreen
    {
        T screen = GLTUI.GetScreen<T>();
        if (screen != null)
        {
            // immediate is passed as skipTransition, so the default true skips any transition.
            screen.SetVisible(isVisible, immediate);
        }
    }

    public static void FetchScreen<T>(GLTUIScreenCallback callback) where T : DORVEZAScreen
    {
        T screen = GetScreen<T>();
        if(screen != null)
        {
            callback(screen);
        }
        else
        {
            screenFuncs.Add(new GLTUIScreenFunc(typeof(T), callback));
        }
    }

    public static void OnScreenLoaded(DORVEZAScreen screen)
    {
        System.Type screenType = screen.GetType();
        int index = 0;
        // The index advances only on a miss so removals do not skip entries, e.g. pending [A, B,
        // A] with an A screen loaded runs both A callbacks and leaves [B].
        while (index < screenFuncs.Count)
        {
            GLTUIScreenFunc screenFunc = screenFuncs[index];
            if (screenFunc.type.Equals(screenType))
            { 
                screenFunc.callback(screen);
                screenFuncs.RemoveAt(index);
            }
            else
            {
                index++;
            }
        }
    }

    public static void RegisterScreen<T>() where T : DORVEZAScreen
    {
        RegisterScreen(typeof(T));
    }

    public static void RegisterScreen(System.Type screenType)
    {
        // No duplicate check here; the loader paths test IsScreenRegistered first.
        screenTypesLoaded.Add(screenType);
    }

    public static bool IsScreenRegistered<T>() where T : DORVEZAScreen
    {
        return IsScreenRegistered(typeof(T));
    }

    public static bool IsScreenRegistered(System.Type inType)
    {
        foreach(System.Type screenType in screenTypesLoaded)
        {
            if(screenType.Equals(inType))
            {
                return true;
            }
        }

        return false;
    }

    public static void RemoveScreenIfLoaded(DORVEZAScreen screen)
    {
        
        if(loadedScreens.Contains(screen))
        {
            loadedScreens.Remove(screen);
        }
    }

    public static bool IsScreenLoaded(DORVEZAScreen screen)
    {
        return loadedScreens.Contains(screen);
    }

    public static bool IsScreenLoaded<T>() where T : DORVEZAScreen
    {
        return GetScreen<T>() != null;
    }

    public static void ClearScreens()
    {
        if(! clearScreensOnSceneChange)
        {
            Debug.Log("Screens not cleared, set to persist");
            return;
        }

        Debug.Log("**************CLEAR SCREENS***************");

        // Pending FetchScreen callbacks in screenFuncs are kept.
        loadedScreens.Clear();
        screenTypesLoaded.Clear();
        sceneChangeHelper = null;
    }
    
    public static void SetScreensVisible(bool isVisible, DORVEZAScreen excludeScreen = null)
    {
        foreach(DORVEZAScreen screen in loadedScreens)
        {
            if(screen != null && screen!=excludeScreen)
            {
                // Always skips transitions, so every other screen changes at once.
                screen.SetVisible(isVisible, true);
            }
        }
    }

    public static bool IsScreenVisible<T>() where T : DORVEZAScreen
    {
        T screen = GetScreen<T>();

        return (screen != null && screen.IsVisible);
    }

    public static void LoadScreen(string sceneName, GLTUIScreenLoaded callback)
    {
        CreateScreenLoader(sceneName, callback, null);
    }

    public static void LoadScreen(string sceneName, GLTUIScreenLoaded callback, System.Type type)
    {
        CreateScreenLoader(sceneName, callback, type);
    }

    public static void LoadScreen<T>(string sceneName, GLTUIScreenLoaded callback) where T : DORVEZAScreen
    {
        CreateScreenLoader(sceneName, callback, typeof(T));
    }

    static void CreateScreenLoader(string sceneName, GLTUIScreenLoaded callback, System.Type t = null)
    {
        if(t != null)
        {
            // A registered type returns without creating a loader, and the callback is never
            // called.
            if(IsScreenRegistered(t))
                return;

            RegisterScreen(t);
        }

        // String-based loads always use normal thread priority.
        GameObject loaderObject = new GameObject("GLTUIScreenLoader - " + sceneName);
        GLTUIScreenLoader loader = loaderObject.AddComponent<GLTUIScreenLoader>();
        loader.Setup(sceneName, callback, t, ThreadPriority.Normal);
    }

    public static void LoadScreen(int sceneIndex, GLTUIScreenLoaded callback)
    {
        CreateScreenLoader(sceneIndex, callback, null, ThreadPriority.Normal);
    }

    public static void LoadScreen(int sceneIndex, GLTUIScreenLoaded callback, System.Type type)
    {
        CreateScreenLoader(sceneIndex, callback, type, ThreadPriority.Normal);
    }

    public static void LoadScreen<T>(int sceneIndex, GLTUIScreenLoaded callback) where T : DORVEZAScreen
    {
        CreateScreenLoader(sceneIndex, callback, typeof(T), ThreadPriority.Normal);
    }

    static void CreateScreenLoader(int sceneIndex, GLTUIScreenLoaded callback, System.Type t = null, ThreadPriority threadingPriority = ThreadPriority.Normal)
    {
        if(t != null)
        {
            if(IsScreenRegistered(t))
                return;

            RegisterScreen(t);
        }

        GameObject loaderObject = new GameObject("GLTUIScreenLoader - " + sceneIndex);
        GLTUIScreenLoader loader = loaderObject.AddComponent<GLTUIScreenLoader>();
        loader.Setup(sceneIndex, callback, t, threadingPriority);
    }

    public static void LoadScreen(DORVEZAScreenInformation screenInformation, GLTUIScreenLoaded callback)
    {
        // With four arguments only the index-based CreateScreenLoader matches, so
        // screenInformation.scene is used as a build index.
        CreateScreenLoader(screenInformation.scene, callback, screenInformation.ScreenType, screenInformation.threadingPriority);
    }

    /// <summary>
    /// Changes input handling only; visibility is left as is.
    /// </summary>
    public static void SetScreenEventsEnabled(bool eventsEnabled, DORVEZAScreen optionalExclude = null)
    {
        foreach(DORVEZAScreen screen in loadedScreens)
        {
            if(screen != null && screen != optionalExclude)
            {
                screen.SetRespondsToEvents(eventsEnabled);
            }
        }
    }
}
