/*
 * On Awake, sets its GameObject active or inactive from the android flag on Android, the ios flag on
 * iOS, or from the editor flag when running in the Unity editor.
 */
using UnityEngine;

/// <summary>
/// Platform active.
/// - Disable an object unless its active on a specific platform
/// </summary>
public class PlatformActive : MonoBehaviour
{
	public bool android;
	public bool editor = true;
	public bool ios = true;

	bool IsActive
	{
		get
		{
            // Each flag counts only on its own platform; the editor flag counts
            // only when Application.isEditor is true.
            return (android && Application.platform == RuntimePlatform.Android) ||
                (ios && Application.platform == RuntimePlatform.IPhonePlayer) ||
                (Application.isEditor && editor);
		}
	}

	void Awake()
	{
		this.gameObject.SetActive(this.IsActive);
	}
}
