/*
 * Made by GLTUI when it registers its first screen: it outlives scene loads, and once a different
 * level than LevelId (the level loaded when it was made) has loaded, it clears GLTUI's screens and
 * removes itself. A reload of the same level keeps the screens.
 */
using UnityEngine;

public class GLTUIHelper : MonoBehaviour
{
	public int LevelId;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	void OnLevelWasLoaded(int level)
	{
		if (level != LevelId)
		{
			GLTUI.ClearScreens();
			Destroy(gameObject);
		}
	}
}
