/*
 * The end screen's list of KAShapeInfo, one per match type, looked up by type.
 */
using System.Collections.Generic;

[System.Serializable]
public class KAShapeInfoSet
{
	public List<KAShapeInfo> shapes = new List<KAShapeInfo>();

	/// <summary>
	/// The first entry of the given type, or null when the set has none.
	/// </summary>
	public KAShapeInfo GetWithType(CHMatchType type)
	{
		foreach (KAShapeInfo info in shapes) {
			if (info != null && info.type == type) {
				return info;
			}
		}
		return null;
	}
}
