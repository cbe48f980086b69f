/* Stand-in for the Unity engine: Debug prints each log line to the console with its level and
 * hands it to the host (Engine.LogReceived); the drawing calls draw nothing. */
using System;

namespace UnityEngine {

	public enum LogType {
		Error,
		Warning,
		Log,
		Exception
	}

	public static class Debug {
		static void Write(LogType type, string text) {
			string prefix = type == LogType.Log ? "" : "[" + type + "] ";
			Console.WriteLine(prefix + text);
			Engine.RaiseLog(type, text);
		}

		public static void Log(object message) {
			Write(LogType.Log, message == null ? "Null" : message.ToString());
		}

		/// <summary>
		/// The context is ignored here, while Unity uses it to highlight that object when the
		/// console line is selected.
		/// </summary>
		public static void Log(object message, Object context) {
			Log(message);
		}

		public static void LogFormat(string format, params object[] args) {
			Log(string.Format(format, args));
		}

		public static void LogFormat(Object context, string format, params object[] args) {
			Log(string.Format(format, args));
		}

		public static void LogWarning(object message) {
			Write(LogType.Warning, message == null ? "Null" : message.ToString());
		}

		public static void LogError(object message) {
			Write(LogType.Error, message == null ? "Null" : message.ToString());
		}

		public static void LogException(Exception exception) {
			Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace);
		}

		public static void LogException(Exception exception, Object context) {
			LogException(exception);
		}

		/// <summary>
		/// Empty here, while Unity pauses the editor.
		/// </summary>
		public static void Break() {
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true) {
		}
	}
}
