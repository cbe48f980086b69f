/*
 * Turns values and call stacks into text marked with Unity rich-text tags for on-screen debugging.
 * GetRichText checks the runtime type and passes the value to the RichTextParameter overload for
 * that type. Every overload builds its output through WrapTextInTag and one of the colour
 * constants. Arrays go through GetRichTextArray, which formats each element with the Type-based
 * overload. GetStackTrace and GetAllPropertiesAndFields produce a trimmed call stack and a
 * reflection listing of public instance members.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Reflection;
using System.Text;

namespace DORVEZA.Dbg {
	public static class Util {
		
		/// <summary>
		/// Colours are hex RGBA strings used as the value of color tags; Method and Property share
		/// one colour.
		/// </summary>
		const string kColor_Default = "#d1d6dcff";
		const string kColor_Int = "#ffee80ff";
		const string kColor_Bool = "#ff628cff";
		const string kColor_Float = "#ffa500ff";
		const string kColor_String = "#34d625ff";
		const string kColor_Types = "#ff2a60ff";
		const string kColor_Method = "#fed62bff";
		const string kColor_Property = "#fed62bff";
		
		public static string GetStackTrace (bool richText = false) {
			System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace(true);
			StringBuilder builder = new StringBuilder();
			// Frame 0 is this method and frame 1 its caller, so listing starts at frame 2, the
			// caller's caller. Mathf.Min keeps the start inside the stack when it has fewer than
			// three frames.
			for (int i = Mathf.Min(2, stackTrace.FrameCount - 1), count = stackTrace.FrameCount; i < count; i++) {
				System.Diagnostics.StackFrame frame = stackTrace.GetFrame(i);
				if (frame == null) {
					continue;
				}
				string fileName = frame.GetFileName();
				// Frames without file information are skipped, as happens when debug symbols are
				// not available.
				if (string.IsNullOrEmpty(fileName)) {
					continue;
				}
				// Keeps the text after the last forward slash; a path using only backslashes is
				// kept whole.
				string shortFileName = fileName.Substring(fileName.LastIndexOf("/") + 1);
				string methodName = frame.GetMethod().ToString();
				builder.Append(richText ? WrapTextInTag(shortFileName, "color", kColor_Types) : shortFileName);
				builder.Append("::");
				builder.Append(richText ? WrapTextInTag(methodName, "color", kColor_Method) : methodName);
				// The newline depends on the frame index, so a skipped final frame leaves a
				// trailing newline after the previous entry.
				if (i < count - 1) {
					builder.Append("\n");
				}
			}
			return builder.ToString();
		}
		
		public static string WrapTextInTag (string text, string tagType) {
			return WrapTextInTag(text, tagType, string.Empty);
		}
		
		public static string WrapTextInTag (string text, string tagType, int parameter) {
			return WrapTextInTag(text, tagType, parameter.ToString());
		}
		
		public static string WrapTextInTag (string text, string tagType, float parameter) {
			return WrapTextInTag(text, tagType, parameter.ToString());
		}
		
		/// <summary>
		/// Example: ("hi", "color", "#fff") gives &lt;color=#fff&gt;hi&lt;/color&gt;, and an empty
		/// parameter gives &lt;color&gt;hi&lt;/color&gt; with no = part.
		/// </summary>
		public static string WrapTextInTag (string text, string tagType, string parameter) {
			StringBuilder builder = new StringBuilder("<");
			builder.Append(tagType);
			if (parameter != string.Empty) {
				builder.Append("=");
				builder.Append(parameter);
			}
			builder.Append(">");
			builder.Append(text);
			builder.Append("</");
			builder.Append(tagType);
			builder.Append(">");
			return builder.ToString();
		}
		
		public static string GetRichText (object inputData) {
			return GetRichText(inputData, true);
		}
		
		public static string GetRichText (object inputData, bool longLog) {
			// Null is handled before GetType is called, and arrays are tested before the scalar
			// types.
			if (inputData == null) {
				return WrapTextInTag("NULL", "b");
			}
			Type type = inputData.GetType();
			if (type.IsArray) {
				return GetRichTextArray(inputData, longLog);
			}
			if (type == typeof(string)) {
				return RichTextParameter((string)inputData);
			}
			if (type == typeof(int)) {
				return RichTextParameter((int)inputData);
			}
			if (type == typeof(long)) {
				return RichTextParameter((long)inputData);
			}
			if (type == typeof(float)) {
				return RichTextParameter((float)inputData);
			}
			if (type == typeof(bool)) {
				return RichTextParameter((bool)inputData);
			}
			if (type == typeof(Vector2)) {
				return RichTextParameter((Vector2)inputData, longLog);
			}
			if (type == typeof(Vector3)) {
				return RichTextParameter((Vector3)inputData, longLog);
			}
			// Any other type prints as its bracketed, coloured type name followed by its ToString.
			return RichTextParameter(type) + inputData.ToString();
		}
		
		/// <summary>
		/// Writes (type)[]{. In long form each element then goes on its own indented line ending
		/// with ,\n, and the last two characters are removed afterwards. Short form writes ... but
		/// still counts the elements. The count is inserted just after [, at typeText.Length + 1.
		/// Example: new int[] {1, 2} in short form gives (int)[2]{...}, shown here without colour
		/// tags.
		/// </summary>
		static string GetRichTextArray (object inputData, bool longLog) {
			Type elementType = inputData.GetType().GetElementType();
			string typeText = RichTextParameter(elementType);
			StringBuilder builder = new StringBuilder(typeText);
			builder.Append("[");
			builder.Append("]");
			builder.Append("{");
			int count = 0;
			IEnumerable enumerable = inputData as IEnumerable;
			if (enumerable != null) {
				foreach (object element in enumerable) {
					if (longLog) {
						builder.Append("    ");
						// Elements are formatted by the array's element type, not by each
						// element's runtime type.
						builder.Append(RichTextParameter(elementType, element, longLog));
						builder.Append(",\n");
					}
					count++;
				}
			}
			if (longLog) {
				if (count > 0) {
					builder.Remove(builder.Length - 2, 2);
				}
			} else {
				builder.Append("...");
			}
			builder.Append("}");
			builder.Insert(typeText.Length + 1, RichTextParameter(count));
			return builder.ToString();
		}
		
		static string RichTextParameter (Type inputType, object inputData) {
			return RichTextParameter(inputType, inputData, false);
		}
		
		/// <summary>
		/// Casts by the declared type, so a null string element takes the string branch and prints
		/// as empty quotes. A null of another reference type prints as bold NULL. long has no
		/// branch here, so long elements take the last branch, which puts the type name and value
		/// together inside the quoted string colour.
		/// </summary>
		static string RichTextParameter (Type inputType, object inputData, bool longLog) {
			if (inputType == typeof(string)) {
				return RichTextParameter((string)inputData);
			}
			if (inputType == typeof(int)) {
				return RichTextParameter((int)inputData);
			}
			if (inputType == typeof(float)) {
				return RichTextParameter((float)inputData);
			}
			if (inputType == typeof(bool)) {
				return RichTextParameter((bool)inputData);
			}
			if (inputType == typeof(Vector2)) {
				return RichTextParameter((Vector2)inputData, longLog);
			}
			if (inputType == typeof(Vector3)) {
				return RichTextParameter((Vector3)inputData, longLog);
			}
			if (inputData == null) {
				return WrapTextInTag("NULL", "b");
			}
			return RichTextParameter(RichTextParameter(inputType) + inputData.ToString());
		}
		
		/// <summary>
		/// Any key not listed, including Bool, falls back to the default colour.
		/// </summary>
		static string RichTextParameterColorWithKey (string colorKey) {
			switch (colorKey) {
			case "Method":
				return kColor_Method;
			case "Property":
				return kColor_Property;
			case "String":
				return kColor_String;
			case "Int":
				return kColor_Int;
			case "Float":
				return kColor_Float;
			case "Type":
				return kColor_Types;
			}
			return kColor_Default;
		}
		
		static string RichTextParameter (Type inputType) {
			return "(" + WrapTextInTag(FormatSystemType(inputType), "color", kColor_Types) + ")";
		}
		
		static string RichTextParameter (string inputText) {
			return WrapTextInTag("\"" + inputText + "\"", "color", kColor_String);
		}
		
		static string RichTextParameter (string inputText, string colorKey) {
			return WrapTextInTag(inputText, "color", RichTextParameterColorWithKey(colorKey));
		}
		
		static string RichTextParameter (int inputNumber) {
			return WrapTextInTag(inputNumber.ToString(), "color", kColor_Int);
		}
		
		/// <summary>
		/// The L and f suffixes follow C# literal syntax, so longs and floats stand apart from
		/// ints.
		/// </summary>
		static string RichTextParameter (long inputNumber) {
			return WrapTextInTag(inputNumber.ToString() + "L", "color", kColor_Int);
		}
		
		static string RichTextParameter (float inputNumber) {
			return WrapTextInTag(inputNumber.ToString() + "f", "color", kColor_Float);
		}
		
		/// <summary>
		/// The value is coloured first and then wrapped in bold.
		/// </summary>
		static string RichTextParameter (bool inputBool) {
			return WrapTextInTag(WrapTextInTag(inputBool ? "true" : "false", "color", kColor_Bool), "b");
		}
		
		static string RichTextParameter (Vector2 inputVector, bool longLog) {
			string typeText = RichTextParameter(inputVector.GetType());
			string open = WrapTextInTag("{", "b");
			string close = WrapTextInTag("}", "b");
			string x = RichTextParameter(inputVector.x);
			string y = RichTextParameter(inputVector.y);
			if (longLog) {
				// Long form appends the magnitude and DORVEZAMath.AngleWithVector after the
				// closing brace.
				close += "(" + RichTextParameter("Length", "Property") + ":" + RichTextParameter(inputVector.magnitude) + "," + RichTextParameter("Angle", "Property") + ":" + RichTextParameter(DORVEZAMath.AngleWithVector(inputVector)) + ")";
			}
			return typeText + open + x + "," + y + close;
		}
		
		static string RichTextParameter (Vector3 inputVector, bool longLog) {
			string typeText = RichTextParameter(inputVector.GetType());
			string open = WrapTextInTag("{", "b");
			string close = WrapTextInTag("}", "b");
			string x = RichTextParameter(inputVector.x);
			string y = RichTextParameter(inputVector.y);
			string z = RichTextParameter(inputVector.z);
			if (longLog) {
				close += "(" + RichTextParameter("Length", "Property") + ":" + RichTextParameter(inputVector.magnitude) + "," + RichTextParameter("Angle", "Property") + ":" + RichTextParameter(DORVEZAMath.AngleWithVector(inputVector)) + ")";
			}
			return typeText + open + x + "," + y + "," + z + close;
		}
		
		/// <summary>
		/// Formats a frame as [Type:Method](line,column), with the type and method names in the
		/// method colour.
		/// </summary>
		static string RichTextParameter (System.Diagnostics.StackFrame stackFrame) {
			StringBuilder builder = new StringBuilder("[");
			builder.Append(RichTextParameter(stackFrame.GetMethod().ReflectedType.Name, "Method"));
			builder.Append(":");
			builder.Append(RichTextParameter(stackFrame.GetMethod().Name, "Method"));
			builder.Append("](");
			builder.Append(RichTextParameter(stackFrame.GetFileLineNumber()));
			builder.Append(",");
			builder.Append(RichTextParameter(stackFrame.GetFileColumnNumber()));
			builder.Append(")");
			return builder.ToString();
		}
		
		/// <summary>
		/// Maps four built-in types to C# keywords; otherwise strips a leading System. or
		/// UnityEngine. prefix. System.Int64 becomes Int64 and UnityEngine.Vector3 becomes Vector3.
		/// Only that first segment goes, so System.Collections.Generic.List`1[...] becomes
		/// Collections.Generic.List`1[...].
		/// </summary>
		static string FormatSystemType (Type inputType) {
			if (inputType == typeof(string)) {
				return "string";
			}
			if (inputType == typeof(int)) {
				return "int";
			}
			if (inputType == typeof(float)) {
				return "float";
			}
			if (inputType == typeof(bool)) {
				return "bool";
			}
			string typeName = inputType.ToString();
			string[] prefixes = new string[] { "System", "UnityEngine" };
			for (int i = 0, count = prefixes.Length; i < count; i++) {
				string prefix = prefixes[i];
				if (typeName.IndexOf(prefix + ".") == 0) {
					return typeName.Substring(prefix.Length + 1);
				}
			}
			return typeName;
		}
		
		/// <summary>
		/// Reflects over the compile-time type T, not the instance's runtime type, so members
		/// declared only on a subclass are left out. Writes the type name, then one name = value
		/// line per public instance property and field, each ending with a comma. Fields are
		/// skipped when instance is null.
		/// </summary>
		public static string GetAllPropertiesAndFields<T> (T instance) {
			Type type = typeof(T);
			StringBuilder builder = new StringBuilder(FormatSystemType(type));
			builder.Append("\n");
			PropertyInfo[] properties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
			if (properties != null) {
				foreach (PropertyInfo property in properties) {
					builder.Append(property.Name);
					builder.Append(" = ");
					builder.Append(property.GetValue(instance, null).ToString());
					builder.Append(",\n");
				}
			}
			FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public);
			if (fields != null) {
				foreach (FieldInfo field in fields) {
					if (field != null && instance != null) {
						builder.Append(field.Name);
						builder.Append(" = ");
						builder.Append(field.GetValue(instance).ToString());
						builder.Append(",\n");
					}
				}
			}
			return builder.ToString();
		}
	}
}
