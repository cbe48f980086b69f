/*
 * Builds rich-text markup by wrapping a string in an opening and closing tag, taken either from a
 * raw tag name or from the Tag enum. Both wrappers reuse one static StringBuilder.
 * InternalStringBuilder creates it on first use and empties it on every later call, so each wrap
 * starts from an empty buffer and returns its own string through ToString. The enum path first
 * turns the tag into a pair of delimiters held in a shared two-entry array, then places the text
 * between them.
 */
using System.Text;
using UnityEngine;

namespace DORVEZA
{
    public static class Text
    {
        public enum Tag
        {
            None,
            Bold,
            Underline,
            Italic,
            Color,
        }

        /// <summary>
        /// Created lazily and reused by every wrap call; reaching it through InternalStringBuilder
        /// is what clears the text left by the previous call.
        /// </summary>
        private static StringBuilder _internalStringBuilder;

        /// <summary>
        /// Shared holder for the opening and closing delimiters; both entries are replaced on every
        /// TagToDelimiters call.
        /// </summary>
        private static string[] internalTagArray = new string[2];

        private static StringBuilder InternalStringBuilder()
        {
            if (_internalStringBuilder == null)
            {
                // do it once
                _internalStringBuilder = new StringBuilder();
            }
            else
            {
                // clear the content
                _internalStringBuilder.Length = 0;
            }
            return _internalStringBuilder;
        }

        public static string WrapTextInHTMLTag(string wrappedText, string wrapTag, string property = "")
        {
            StringBuilder stringBuilder = InternalStringBuilder();

            stringBuilder.Append("<");
            stringBuilder.Append(wrapTag);
            // A null or empty property gives a bare tag, so ("Hi", "b") yields "<b>Hi</b>", while
            // ("Hi", "color", "red") yields "<color=red>Hi</color>".
            if (!string.IsNullOrEmpty(property))
            {
                stringBuilder.Append("=");
                stringBuilder.Append(property);
            }
            
            stringBuilder.Append(">");

            stringBuilder.Append(wrappedText);

            stringBuilder.Append("</");
            stringBuilder.Append(wrapTag);
            stringBuilder.Append(">");

            return stringBuilder.ToString();
        }
        public static string WrapTextInHTMLTag(string wrappedText, Tag tag, string property = "")
        {
            StringBuilder stringBuilder = InternalStringBuilder();
            // The returned array is internalTagArray itself, so both entries are read here before
            // any later call can overwrite them.
            string[] tagDelimiters = TagToDelimiters(tag, property);
            stringBuilder.Append(tagDelimiters[0]);
            stringBuilder.Append(wrappedText);
            stringBuilder.Append(tagDelimiters[1]);
            return stringBuilder.ToString();
        }
        private static string[] TagToDelimiters(Tag tag, string property = "")
        {
            internalTagArray[0] = internalTagArray[1] = string.Empty;
            TagToDelimiters(ref internalTagArray, tag, property);
            return internalTagArray;
        }

        /// <summary>
        /// Fills the given array of length 2 with the opening and closing delimiters for the tag.
        /// Note that both entries are set to empty strings if the tag enum is invalid.
        /// </summary>
        private static void TagToDelimiters(ref string[] tagArray, Tag tag, string property = "")
        {
            // Tag.None and any value outside the enum fall to the default branch, so the text
            // comes back without markup. Tag.Color inserts property as given, so an empty property
            // gives "<color=>".
            switch (tag)
            {
                case Tag.Bold:
                    tagArray[0] = "<b>";
                    tagArray[1] = "</b>";
                    break;
                case Tag.Italic:
                    tagArray[0] = "<i>";
                    tagArray[1] = "</i>";
                    break;
                case Tag.Underline:
                    tagArray[0] = "<u>";
                    tagArray[1] = "</u>";
                    break;
                case Tag.Color:
                    tagArray[0] = "<color=" + property + ">";
                    tagArray[1] = "</color>";
                    break;
                case Tag.None:
                default:
                    tagArray[0] = tagArray[1] = string.Empty;
                    break;
            }
        }
        private static string TagToString(Tag tag)
        {
            switch (tag)
            {
                case Tag.Bold: return "b";
                case Tag.Italic: return "i";
                case Tag.Underline: return "u";
                case Tag.Color: return "color";
                case Tag.None:
                default: return string.Empty;
            }

        }
    }
}
