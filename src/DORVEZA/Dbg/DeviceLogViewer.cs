/*
 * Draws an on-screen pager over DeviceLog entries. A row of three buttons steps back, toggles the
 * text panel and steps forward, and the expanded panel shows the current entry's LogString in a
 * scroll view. Nothing is drawn while DeviceLog is empty.
 */
using UnityEngine;

namespace DORVEZA.Dbg {
	public class DeviceLogViewer : PersistentInstance<DeviceLogViewer> {
		
		int currentLogIndex;
		bool expanded;
		Vector2 scrollPosition = Vector2.zero;
		
		static GUIStyle debugGUIStyle = null;
		/// <summary>
		/// Built once on first access from OnGUI by copying the skin's box style, then set to
		/// larger, top-left aligned text.
		/// </summary>
		static GUIStyle DebugGUIStyle {
			get {
				if (debugGUIStyle == null) {
					debugGUIStyle = new GUIStyle(GUI.skin.box);
					debugGUIStyle.fontSize = 17;
					debugGUIStyle.alignment = TextAnchor.UpperLeft;
				}
				return debugGUIStyle;
			}
		}
		
		void OnGUI () {
			if (DeviceLog.Count == 0) {
				return;
			}
			
			GUILayout.BeginHorizontal();
			if (GUILayout.Button("<", GUILayout.MinWidth(Screen.width * 0.3f))) {
				PreviousLog();
			}
			if (GUILayout.Button((currentLogIndex + 1) + " / " + DeviceLog.Count, GUILayout.MinWidth(Screen.width * 0.3f))) {
				expanded = !expanded;
				// Collapsing resets the scroll, so the next expansion starts at the top.
				if (!expanded) {
					scrollPosition = Vector2.zero;
				}
			}
			if (GUILayout.Button(">", GUILayout.MinWidth(Screen.width * 0.3f))) {
				NextLog();
			}
			GUILayout.EndHorizontal();
			
			if (expanded) {
				scrollPosition = GUILayout.BeginScrollView(scrollPosition);
				// The label is drawn only while the index lies within the current entry count.
				if (currentLogIndex >= 0 && currentLogIndex < DeviceLog.Count) {
					GUILayout.Label(DeviceLog.deviceLogs[currentLogIndex].LogString, DebugGUIStyle);
				}
				GUILayout.EndScrollView();
			}
		}
		
		void PreviousLog () {
			CycleLog(-1);
		}
		
		void NextLog () {
			CycleLog(1);
		}
		
		void CycleLog (int dir) {
			// Adding Count before the modulo keeps the index non-negative. With 5 entries,
			// stepping back from 0 gives (0 - 1 + 5) % 5 = 4, and forward from 4 gives 0. The
			// scroll resets for the new entry.
			currentLogIndex = (currentLogIndex + dir + DeviceLog.Count) % DeviceLog.Count;
			scrollPosition = Vector2.zero;
		}
	}
}
