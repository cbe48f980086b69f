/*
 * Returns segmentation data as a dictionary, with filter keys passed as params.
 */
using System.Collections;

namespace DORVEZA.Analytics
{
	public interface ISegmentable
	{
		IDictionary GetSegmentationData(params string[] filterKeys);
	}
}
