/*
 * String extension for rich-text logs: wraps the text in a tag with a parameter, as
 * Util.WrapTextInTag does, e.g. "1.00".WrapTextInTag("color", "#ffa500ff").
 */
namespace DORVEZA.Dbg {
	public static class StringExtensions {
		public static string WrapTextInTag(this string text, string tagType, string parameter) {
			return Util.WrapTextInTag(text, tagType, parameter);
		}
	}
}
