/*
 * The game's own test scenes, one for each of its test scripts, named after the script: the script
 * on one object with what its RequireComponent and fields need (Parts fills the fields, the art is
 * blank). The start loads one by name in place of the entry scene (`dotnet run --project Start --
 * NAME`). Where a script reads the screen through the main camera, the scene has one; the platform
 * input test turns its platform with the game's throw-spin controller, which writes the device log
 * that the scene's device log viewer pages through; the lava hole follows a spinning test platform.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public static class TestScenes {
	/// Registers every test scene with the engine, after the build's scenes.
	public static void Register() {
		Scene<GCTest>();
		Scene<KALifeManagerTest>(test => {
			Parts.Node("ConsumeLifeButton", test.transform).AddComponent<Button>().onClick.AddListener(test.ConsumeLife);
			Parts.Node("RestoreLivesButton", test.transform).AddComponent<Button>().onClick.AddListener(test.RestoreLives);
		});
		Scene<KANotificationTest>();
		Scene<KAPlatformTest>();
		Scene<KAShareImageTest>();
		Scene<LavaHoleTest>(hole => {
			Parts.Shown(hole.gameObject, PrimitiveType.Quad);
			hole.platform = Parts.Add<KAPlatformTest>("Platform").transform;
		});
		Scene<LavaTest>(lava => Parts.Shown(lava.gameObject, Parts.GridMesh(lava.GetComponent<BSLiquid>().res - 1)));
		Scene<NotificationTest>();
		Scene<PlatformInputTest>(test => {
			MainCamera();
			test.gameObject.AddComponent<PlatformWheelMomentumSpinThrow>();
			Color[] colours = { KAColor.Yellow, KAColor.Red, KAColor.Green, KAColor.Blue };
			for (int i = 0; i < colours.Length; i++) {
				test.testData.Add(new PlatformInputTestMatch { color = colours[i], type = (CHMatchType)i, angle = 90f * i });
			}
			Parts.Add<DORVEZA.Dbg.DeviceLogViewer>("DeviceLogViewer");
		});
		Scene<PrefabPoolTest>(test => MainCamera());
		Scene<TriGridTester>(tester => {
			MainCamera();
			TriGrid grid = tester.GetComponent<TriGrid>();
			grid.width = 9;
			grid.height = 9;
		});
		Scene<VertAnchorMapTest>(test => test.GetComponent<MeshFilter>().sharedMesh = Parts.GridMesh(test.width));
		Scene<LanguageSetter>();
		Scene<DebugVersionNumber>();
	}

	static void Scene<T>(Action<T> preset = null) where T : Component {
		string name = typeof(T).Name;
		Engine.RegisterScene(Engine.SceneCount, name, () => Parts.Add<T>(name, null, preset));
	}

	// An orthographic camera tagged as the main one, looking at the scene's object from in front.
	static void MainCamera() {
		Camera camera = Parts.Node("Main Camera").AddComponent<Camera>();
		camera.tag = "MainCamera";
		camera.orthographic = true;
		camera.transform.position = new Vector3(0f, 0f, -10f);
	}
}
