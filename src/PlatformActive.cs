/*
 * On Awake, sets its GameObject active or inactive from the android flag, or from the editor flag
 * when running in the Unity editor.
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
            // With android set the object stays active on every platform; the editor flag counts
            // only when Application.isEditor is true.
            return android || 
                (Application.isEditor && editor);
		}
	}

	void Awake()
	{
		this.gameObject.SetActive(this.IsActive);
	}
}
