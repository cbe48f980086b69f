/* The game's test scenes as the start registers them: each loads by name and does its job from its input without an exception. The Game Center test logs its leaderboard, the life test's button spends a life, the platform test spins again on Space and the lava hole's material follows that platform, the lava boils, the input test shows a target and its throw-spin controller writes the device log that the scene's viewer pages and a drag after a cancelled throw keeps its angle, the pool takes its coin back after six seconds, a click on the tri-grid logs its cell and the version number stays across a load. */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TestSceneTests : World {
	static void Load(string name) {
		Engine.LoadScene(name);
		Engine.Frame();
	}

	[Fact]
	public void EachTestSceneStartsByNameAndDoesItsJob() {
		List<string> lines = new List<string>();
		List<string> faults = new List<string>();
		Action<LogType, string> listen = (type, text) => {
			lines.Add(text);
			if (type == LogType.Exception) {
				faults.Add(text);
			}
		};
		Engine.LogReceived += listen;
		try {
			Scenes.Register();
			TestScenes.Register();
			Load("GCTest");
			Assert.Contains(lines, line => line.StartsWith("leaderboard "));

			Load("KALifeManagerTest");
			int lives = KALifeManager.Count;
			Program.Click("ConsumeLifeButton");
			Assert.Equal(lives - 1, KALifeManager.Count);

			Load("LavaHoleTest");
			Transform platform = GameObject.Find("Platform").transform;
			Material hole = GameObject.Find("LavaHoleTest").GetComponent<Renderer>().material;
			float angle = platform.localEulerAngles.y;
			Engine.PressKey(KeyCode.Space);
			Engine.RunFrames(2);
			Assert.True(platform.localEulerAngles.y > angle);
			Assert.Equal(Mathf.Sin(Mathf.Deg2Rad * (360f - platform.localEulerAngles.y)), hole.GetFloat("_Sin"), 4);

			Load("LavaTest");
			Engine.RunFrames(150);
			Assert.Contains(GameObject.Find("LavaTest").GetComponent<MeshFilter>().mesh.vertices, vertex => vertex.y != 0f);

			Load("PlatformInputTest");
			Assert.Contains(GameObject.Find("targetLabel").GetComponent<Text>().text, new[] { "YELLOW", "RED", "GREEN", "BLUE" });
			Engine.Touch(320f, 568f);
			Engine.Frame();
			Engine.Drag(200f, 568f);
			Engine.Frame();
			Assert.NotEqual(0f, GameObject.Find("PlatformInputTest").GetComponent<Platform>().Angle);
			Engine.Release();
			Assert.Contains("Down - Idle", lines);
			Engine.PressGuiButton("DeviceLogViewer/>");
			Engine.Frame();
			Assert.Empty(Engine.UnansweredGuiPresses);

			Load("PrefabPoolTest");
			Assert.Equal(3f, UnityEngine.Object.FindObjectOfType<KACoin>().transform.position.y);
			Engine.RunFrames(370);
			Assert.Null(UnityEngine.Object.FindObjectOfType<KACoin>());

			Load("TriGridTester");
			Engine.Touch(320f, 568f);
			Engine.Frame();
			Engine.Release();
			Assert.Contains(lines, line => line.StartsWith("( 4 , 4 )[ 36 = 0 ]"));

			Load("DebugVersionNumber");
			foreach (string name in new[] { "KANotificationTest", "KAShareImageTest", "LanguageSetter", "NotificationTest", "VertAnchorMapTest" }) {
				Load(name);
			}
			Engine.PressKey(KeyCode.E);
			Engine.Frame();
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<DebugVersionNumber>());
			Assert.Empty(faults);
		} finally {
			Engine.LogReceived -= listen;
		}
	}

	[Fact]
	public void ThrowSpinCancelledIntoADragHoldsItsAngleWhileTheFingerRests() {
		List<string> lines = new List<string>();
		Action<LogType, string> listen = (type, text) => lines.Add(text);
		Engine.LogReceived += listen;
		try {
			Scenes.Register();
			TestScenes.Register();
			Load("PlatformInputTest");
			Platform platform = GameObject.Find("PlatformInputTest").GetComponent<Platform>();
			// A fast drag left throws the platform; a touch locks it and a drag on left builds the throw.
			Engine.Touch(320f, 568f);
			Engine.Frame();
			Engine.Drag(100f, 568f);
			Engine.Frame();
			Engine.Release();
			Engine.RunFrames(3);
			Engine.Touch(320f, 568f);
			Engine.Frame();
			Engine.Drag(290f, 568f);
			Engine.Frame();
			Assert.Contains("Move - Lock Throw", lines);
			// Moving back right cancels the build into a drag.
			for (float x = 302f; x < 640f && !lines.Contains("Move - Lock Cancel"); x += 12f) {
				Engine.Drag(x, 568f);
				Engine.Frame();
			}
			Assert.Contains("Move - Lock Cancel", lines);
			Engine.Drag(100f, 568f);
			Engine.Frame();
			float angle = platform.Angle;
			Engine.RunFrames(100);
			Assert.Equal(angle, platform.Angle);
			Engine.Release();
		} finally {
			Engine.LogReceived -= listen;
		}
	}
}
