using System;
using UnityEngine;

/// <summary>
/// Handles loading HD resources in the case of a Sprite or Texture. 
/// Note: Disable default Unity loading functions ("Resources.Load")
/// NOTE: Replacement Resources.Load functions that do not use DORVEZAScreenData.IsHD require the paramter hd to be set
/// </summary>
public static class DORVEZAResources
{	
	public static readonly string HDSuffix = "-hd";
	private static Type[] retinaTypes = new Type[] {typeof (Sprite), typeof (Texture2D)};
	
	/// <summary>
	/// Loading function to use instead of Resources.Load so that the HD variant is loaded when applicable.
	/// </summary>
	/// <param name='path'>
	/// Path.
	/// </param>
	public static T Load<T>(string path) where T : UnityEngine.Object
	{
		return LoadAsset<T>(path, DORVEZAScreenData.IsHD && CanBeHD<T>());
	}
	public static T Load<T>(string path, bool hd) where T : UnityEngine.Object
	{
		return LoadAsset<T>(path, hd);
	}
	private static T LoadAsset<T>(string path, bool isHD) where T : UnityEngine.Object
	{
		if (isHD)
		{
			return Resources.Load<T>(path+HDSuffix);
		}
		else
		{
			return Resources.Load<T>(path);
		}
	}
		
	/// <summary>
	/// Loading function to use instead of Resources.LoadAsync so that the HD variant is loaded when applicable.
	/// </summary>
	/// <param name='path'>
	/// Path.
	/// </param>
	public static ResourceRequest LoadAsync<T>(string path) where T : UnityEngine.Object
	{
		return LoadAssetAsync<T>(path, DORVEZAScreenData.IsHD && CanBeHD<T>());
	}
	public static ResourceRequest LoadAsync<T>(string path, bool hd) where T : UnityEngine.Object
	{
		return LoadAssetAsync<T>(path, hd);
	}
	private static ResourceRequest LoadAssetAsync<T>(string path, bool isHD) where T : UnityEngine.Object
	{
		if (isHD)
		{
			return Resources.LoadAsync<T>(path+HDSuffix);
		}
		else
		{
			return Resources.LoadAsync<T>(path);
		}
	}

	public static bool CanBeHD<T>()
	{
		return Array.IndexOf(retinaTypes, typeof(T)) != -1;
	}
	
	public static string FormatAssetPath(string assetPath)
	{
		return assetPath.Substring(7, assetPath.LastIndexOf(".") - 7);
	}
	
	public static string FormatAssetPath(string assetPath, out string extension)
	{
		int idx = assetPath.LastIndexOf(".");
		extension = assetPath.Substring(idx + 1);
		return assetPath.Substring(7, idx - 7);
	}
}
