/*
 * TimeSpan extensions: a time left written with its units, as "01h 05m 09s" (whole hours, which
 * may pass 24, then minutes and seconds; a negative span shows as zero).
 */
using System;

namespace DORVEZA.Extensions.TimeSpan_ {
	public static class TimeSpanExtensions {
		public static string ToNotatedHHMMSSString(this TimeSpan timeSpan) {
			if (timeSpan < TimeSpan.Zero) {
				timeSpan = TimeSpan.Zero;
			}
			return string.Format("{0:00}h {1:00}m {2:00}s", (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds);
		}
	}
}
