/*
 * The game's debug tools, as its development scene holds them: one root "DebugTools" in the game
 * scene with a child for each tool. Most draw an OnGUI panel whose buttons the host presses with
 * `gui LABEL`. The state debug sets the state the game scene loads in (its default, Game, would
 * skip the menu); the render-queue debug gets a quad to set. The persistent tools (the variable
 * viewer, the device log and the activity tracker) are roots of their own, as DontDestroyOnLoad needs.
 */
using UnityEngine;

public static class DebugTools {
	public static void Build() {
		Transform root = Parts.Node("DebugTools").transform;
		Parts.Add<KACheats>("KACheats", root);
		Parts.Add<DORVEZADebugVariableViewer>("DebugVariableViewer");
		Parts.Add<DORVEZA.Dbg.DeviceLogViewer>("DeviceLogViewer");
		Parts.Add<ActivityTracker>("ActivityTracker");
		Parts.Add<ActivityTrackerGraph>("ActivityTrackerGraph", root);
		Parts.Add<ActivityTrackerTooltip>("ActivityTrackerTooltip", root);
		Parts.Add<ActivityTrackerDumpLabel>("ActivityTrackerDumpLabel", root);
		Parts.Add<FPSSetter>("FPSSetter", root);
		Parts.Add<ScreenInfoDump>("ScreenInfoDump", root);
		Parts.Add<KAGameStateDebug>("GameStateDebug", root, state => state.gameState = KAGameState.Loading);
		Parts.Add<KATutorialDebug>("TutorialDebug", root);
		Parts.Add<DORVEZA.FBook.FBScoreDebug>("FBScoreDebug", root);
		Parts.Add<DORVEZA.FBook.FBAPIConsole>("FBAPIConsole", root);
		Parts.Add<DebugSceneChanger>("DebugSceneChanger", root);
		Parts.Add<RenderQueueDebug>("RenderQueueDebug", root, debug => {
			Parts.Shown(debug.gameObject, PrimitiveType.Quad);
			debug.GetComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
		});
		Parts.Add<DisplayModalDebug>("DisplayModalDebug", root);
		Parts.Add<CHPhysicsDebug>("PhysicsDebug", root);
	}
}
