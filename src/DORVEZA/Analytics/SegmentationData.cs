/*
 * Holds key/value pairs given as interleaved constructor arguments and returns them as
 * segmentation data. SegmentationGroup pairs an integer value with a name.
 */
using System.Collections;
using System.Collections.Generic;

namespace DORVEZA.Analytics
{
	public class SegmentationData : ISegmentable
	{
		Dictionary<string, object> dataDictionary;
		
		public SegmentationData (params object[] data)
		{
			dataDictionary = new Dictionary<string, object>();
			// Dictionary.Add throws on a repeated key, so keys must be distinct.
			for (int i=0; i<data.Length; i+=2) {	//step by 2 to set 2 variables at a time
				dataDictionary.Add (data[i].ToString(), data[i+1]);
			}
		}
		
		public IDictionary GetSegmentationData (params string[] filterKeys)
		{
			// Returns the stored dictionary itself rather than a copy.
			return dataDictionary;
		}		
	}
	
	[System.Serializable]
	public class SegmentationGroup
	{
		public int Value { get; protected set; }
		public string Name { get; protected set; }

		public SegmentationGroup (int value, string name)
		{
			Value = value;
			Name = name;
		}
	}
}
