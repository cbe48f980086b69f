/*
 * Keeps an in-memory list of log lines for each game session. Log adds to the DeviceLog whose
 * SessionId matches GameSession.TotalSessionCount, finding or creating it on first use and caching
 * it until that count changes. Every DeviceLog created stays in the static deviceLogs list.
 * LogString builds a text block from a header line plus one line per entry.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Text;

using DORVEZA.Analytics;

namespace DORVEZA.Dbg {
	public class DeviceLog {
		private static int _currentSessionId = -1;

		private static DeviceLog _currentDeviceLog = null;
		private static DeviceLog CurrentDeviceLog {
			get {
				// A change in the session count switches the cache to that session's log, so lines
				// from a new session never go into the old session's list.
				if (GameSession.TotalSessionCount != _currentSessionId ||
				    _currentDeviceLog == null) {
					_currentSessionId = GameSession.TotalSessionCount;
					_currentDeviceLog = GetDeviceLog(_currentSessionId);
				}
				return _currentDeviceLog;
			}
		}

		public static void Log(string log) {
			CurrentDeviceLog.AddLog(log);
		}

		public static int Count {
			get { return deviceLogs.Count; }
		}

		public static List<DeviceLog> deviceLogs = new List<DeviceLog>();

		/// <summary>
		/// Searches the list in order. If no log matches the id, it creates one, stores it and
		/// returns it, so each id gets at most one DeviceLog.
		/// </summary>
		private static DeviceLog GetDeviceLog(int sessionId) {
			foreach(DeviceLog deviceLog in deviceLogs) {
				if (deviceLog.SessionId == sessionId) {
					return deviceLog;
				}
			}
			Debug.Log(string.Format("GetDeviceLog[{0}] is missing... creating now", sessionId));
			DeviceLog log =  new DeviceLog(sessionId);
			deviceLogs.Add(log);
			return log;
		}

		/// <summary>
		/// This is a GameSession ID
		/// </summary>
		/// <value>The session identifier.</value>
		public int SessionId { get; private set; }

		private bool logStringIsDirty = true;
		private string _logString = string.Empty;
		public string LogString {
			get {
				// An empty or null list returns the fixed text "No Logs" instead of a header.
				if (logs == null || logs.Count == 0) {
					return "No Logs";
				}
				if (logStringIsDirty) {
					StringBuilder sb = new StringBuilder("Log:" + SessionId + "\n");
					for (int i = 0; i < logs.Count; ++i) {
						sb.Append(logs[i]);
						sb.Append("\n");
					}
					_logString = sb.ToString();
				}
				return _logString;
			}
		}

		public List<string> logs;

		public DeviceLog(int sessionIdentifier) {
			SessionId = sessionIdentifier;
			logs = new List<string>();
		}
		
		public void AddLog(string log) {
			// Each entry starts with Time.time at two decimals, for example 12.3456 becomes
			// "12.35", wrapped by WrapTextInTag with an orange color tag.
			logs.Add(Time.time.ToString("n2").WrapTextInTag("color", "#ffa500ff") +": "+ log);
			// dirty
			logStringIsDirty = true;
		}
	}
}
