/*
 * Helpers whose bodies report nothing: CreateHDAsset yields false and an empty path, FolderExists
 * returns false, CreateFolder has no effect.
 */
namespace DORVEZA.File {
	using UnityEngine;
	
	public static class Util
	{
		public static void CreateHDAsset<T>(T asset, out bool hdExists, out string hdAssetResourcePath) where T : Object
		{
			hdExists = false;
			hdAssetResourcePath = string.Empty;
		}
		
		public static bool FolderExists(string parentPath, string folderName)
		{
			return false;
		}
		
		public static void CreateFolder(string parentPath, string folderName)
		{
		}
	}
}
