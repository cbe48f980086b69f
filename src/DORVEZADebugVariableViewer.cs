/*
 * Draws a pager over Variable.logs. The left and right buttons step through records, wrapping at
 * either end. The middle button, labelled with position and total, toggles a box showing the
 * current record. Nothing appears until a record exists.
 */
using UnityEngine;
using DORVEZA.Dbg;

public class DORVEZADebugVariableViewer : PersistentInstance<DORVEZADebugVariableViewer> {
	
	int currentLogIndex;
	bool expanded;
	
	void OnGUI () {
		if (Variable.logs.Count == 0) {
			return;
		}
		
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("<")) {
			PreviousLog();
		}
		if (GUILayout.Button((currentLogIndex + 1) + " / " + Variable.logs.Count)) {
			expanded = !expanded;
		}
		if (GUILayout.Button(">")) {
			NextLog();
		}
		GUILayout.EndHorizontal();
		
		if (expanded) {
			GUILayout.Box(Variable.logs[currentLogIndex]);
		}
	}
	
	void PreviousLog () {
		CycleLog(-1);
	}
	
	void NextLog () {
		CycleLog(1);
	}
	
	void CycleLog (int dir) {
		// Count is added before the modulo so stepping back from the first record wraps to the
		// last: with 3 logs, (0 - 1 + 3) % 3 = 2.
		currentLogIndex = (currentLogIndex + dir + Variable.logs.Count) % Variable.logs.Count;
	}
}
