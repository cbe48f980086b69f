/*
 * Dictionary extensions: a copy of a dictionary with every value turned into its string (null
 * stays null), as the analytics service takes it.
 */
using System.Collections.Generic;

namespace DORVEZA.Extensions.Dictionary_ {
	public static class DictionaryExtensions {
		public static Dictionary<string, string> ToStringDictionary(this Dictionary<string, object> dictionary) {
			var strings = new Dictionary<string, string>();
			foreach (KeyValuePair<string, object> entry in dictionary) {
				strings[entry.Key] = entry.Value == null ? null : entry.Value.ToString();
			}
			return strings;
		}
	}
}
