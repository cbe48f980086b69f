/*
 * Holds one analytics event: a name, a count defaulting to 1, an optional sum and a string-keyed
 * segmentation dictionary. Segmentation is filled through overloads taking a single key and value,
 * interleaved key/value arguments, ISegmentable sources or a dictionary. Each of these ends in
 * either the single-pair path or the dictionary path.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using DORVEZA.Extensions.Dictionary_;

namespace DORVEZA.Analytics
{
	// Represents an Event. It is stateful, with properties such as Name, Count, Sum and Segmentation
	public class Event
	{
		public string Name { get; protected set; }

		protected bool _usesSum;
		public bool UsesSum {
			get {
				return _usesSum;
			}
		}

		protected float _sum;
		public float Sum {
			get {
				return _sum;
			}
			// Setting Sum also marks UsesSum, so UsesSum is true only once a sum is given, even a
			// sum of 0.
			protected set {
				_usesSum = true;
				_sum = value;
			}
		}

		public long Count { get; protected set; }
		public Dictionary<string, object> Segmentation = new Dictionary<string,object> ();

		// Create a new event
		public Event (string name, float? sum = null, long count = 1)
		{
			Name = name;
			Count = count;
			
			if (sum != null) {
				Sum = sum.Value;
			}
		}
		
		public void AddSegmentationGroupedData (string key, int count, int groupSize)
		{
			AddSegmentationData (key, Util.GroupAsRange(count, groupSize));
		}
		
		public void AddSegmentationGroupedData (string key, DateTime time, int hours)
		{
			// Groups the hour of day (0–23) of time, using hours as the group size; the date and
			// minutes are dropped.
			AddSegmentationGroupedData (key, time.Hour, hours);
		}
		
		public void AddSegmentationData (string key, object value)
		{
			// An existing key keeps its first value; later values for it are discarded.
			if (Segmentation.ContainsKey(key)) {
				return;
			}
			
			Segmentation.TryAdd(key, value);
		}		

		// Uses an interleaved array to store key - value pairs
		// Keys must always be string, values can be anything.
		public void AddSegmentationDataInline (params object[] args)
		{
			for (int i = 0; i < args.Length; i+=2) {
				AddSegmentationData(args[i].ToString(), args[i+1]);
			}
		}

		public void AddSegmentationData (ISegmentable[] segmentables)
		{
			foreach (ISegmentable segmentable in segmentables) {
				AddSegmentationData (segmentable);
			}
		}

		public void AddSegmentationData (ISegmentable segmentable)
		{
			AddSegmentationData (segmentable.GetSegmentationData ());
		}

		/// <summary>
		/// The argument must actually be a Dictionary&lt;string, object&gt;, since it is cast to
		/// that type before iterating.
		/// </summary>
		public void AddSegmentationData (IDictionary dataDictionary)
		{
			foreach (KeyValuePair<string, object> entry in (Dictionary<string, object>)dataDictionary) {
				Segmentation.TryAdd(entry.Key.ToString(), entry.Value);			
			}			
		}
	}
}
