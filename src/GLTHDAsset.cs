/*
 * Marks a UI asset on its object as having a high-definition version under hdAssetPath; code that
 * swaps the asset clears hdExists so the HD version of the old one is not used.
 */
using UnityEngine;

public class GLTHDAsset : MonoBehaviour, IHDAsset
{
	[HideInInspector]
	public bool hdExists;

	[HideInInspector]
	public string hdAssetPath = string.Empty;

	public bool HDExists
	{
		get { return hdExists; }
		set { hdExists = value; }
	}

	public string HDAssetPath
	{
		get { return hdAssetPath; }
		set { hdAssetPath = value; }
	}
}
