/*
 * Keeps an in-memory list of rich-text records, adding one per call. Each record holds a key and
 * value formatted by Util.GetRichText, the total session count from GameSession, the current local
 * time and a stack trace.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace DORVEZA.Dbg {
	public static class Variable {
		
		public static List<string> logs = new List<string>();
		
		public static void Log (string key, object value) {
			StringBuilder builder = new StringBuilder();
			// The key goes through GetRichText as a string, so it shows quoted in the string
			// colour, and the GameSession label is formatted the same way.
			builder.Append(Util.GetRichText(key));
			builder.Append(" = ");
			builder.Append(Util.GetRichText(value));
			builder.Append(Util.GetRichText("\nGameSession: "));
			builder.Append(Util.GetRichText(DORVEZA.Analytics.GameSession.TotalSessionCount));
			builder.Append("\nTime: ");
			builder.Append(DateTime.Now.ToString());
			builder.Append("\nStackTrace:\n");
			// GetStackTrace skips two frames, itself and Log, so the trace starts at whatever
			// called Log.
			builder.Append(Util.GetStackTrace(true));
			logs.Add(builder.ToString());
		}
	}
}
