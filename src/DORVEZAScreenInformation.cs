/*
 * Names a screen to load: its scene's build index, the name of its DORVEZAScreen class (kept as a
 * string so it can be saved with a scene; ScreenType resolves it) and the loading priority.
 */
using UnityEngine;

[System.Serializable]
public class DORVEZAScreenInformation
{
	public int scene;
	public string screenTypeName = string.Empty;
	public ThreadPriority threadingPriority = ThreadPriority.Normal;

	public System.Type ScreenType {
		get {
			return string.IsNullOrEmpty(screenTypeName) ? null : System.Type.GetType(screenTypeName);
		}
	}
}
