/* Stand-in for the Countly analytics SDK: Countly.Event and CountlyManager.Emit. The analytics server is
 * not reached from here: each emitted event is logged with Debug.Log and kept, in order, in
 * CountlyManager.Emitted for the host and tests to read. */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Countly {

	public class Event {
		public string Key { get; set; }
		public long Count { get; set; } = 1;
		public double? Sum { get; set; }
		public IDictionary<string, string> Segmentation { get; set; }

		public override string ToString() {
			string text = "'" + Key + "' count " + Count;
			if (Sum.HasValue) {
				text += " sum " + Sum.Value;
			}
			if (Segmentation != null && Segmentation.Count > 0) {
				text += " {" + string.Join(", ", Segmentation.Select(pair => pair.Key + ": " + pair.Value)) + "}";
			}
			return text;
		}
	}
}

public static class CountlyManager {
	/// Every event emitted since the start (or the last Clear), oldest first.
	public static readonly List<Countly.Event> Emitted = new List<Countly.Event>();

	public static void Emit(Countly.Event e) {
		Emitted.Add(e);
		Debug.Log("Countly event " + e);
	}

	public static void Clear() {
		Emitted.Clear();
	}
}
