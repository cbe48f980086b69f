/*
 * Debug logging that takes any number of values and logs them joined by spaces; each log is also
 * a variable for the debug variable viewer (DORVEZA.Dbg.Variable), the first value its key and the
 * others its value. Break also logs as an error and pauses the editor (Debug.Break), BreakIf only
 * when its condition holds.
 */
using System.Linq;
using DORVEZA.Dbg;
using UnityEngine;

public static class DORVEZADebug {
	public static void Log(params object[] values) {
		Debug.Log(Join(values));
		Variable.Log(Join(values.Take(1).ToArray()), Join(values.Skip(1).ToArray()));
	}

	public static void LogError(params object[] values) {
		Debug.LogError(Join(values));
	}

	public static void Break(params object[] values) {
		Debug.LogError(Join(values));
		Debug.Break();
	}

	public static void BreakIf(bool condition, params object[] values) {
		if (condition) {
			Break(values);
		}
	}

	static string Join(object[] values) {
		if (values == null) {
			return "null";
		}
		return string.Join(" ", values.Select(value => value == null ? "null" : value.ToString()));
	}
}
