/*
 * Adds a filtered segmentation call whose keys array defaults to null.
 */
using System.Collections;

namespace DORVEZA.Analytics
{
	public interface ISegmentableFilter : ISegmentable
	{
		IDictionary GetSegmentationDataWithFilter(string[] filterKeys = null);
	}
}
