/* The scenery as the start's game scene holds it, through the boot to the menu: the background's gradient, the windmill turns with the menu's swiped spin, the lightning strikes once turbo comes on in the menu (with the sea's turbo waves), and the volcano's looping clip erupts it, playing its smoke, brightening its light and firing a burst of lava spits from their pool. */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SceneryTests : World {
	[Fact]
	public void WindmillFollowsTheSwipedSpinLightningStrikesInTurboAndTheVolcanoErupts() {
		if (KATurboManager.TurboMode) {
			KATurboManager.TriggerTurboModeDeactivated();
		}
		List<string> faults = new List<string>();
		Action<LogType, string> listen = (type, text) => {
			if (type == LogType.Exception || type == LogType.Error) {
				faults.Add(text);
			}
		};
		Engine.LogReceived += listen;
		try {
			Boot();

			// The background shows its first theme in the menu, its top colour along the top of its quad.
			CHBackground background = UnityEngine.Object.FindObjectOfType<CHBackground>();
			Mesh quad = background.GetComponent<MeshFilter>().mesh;
			Assert.Equal(KAColor.Yellow, background.topColor);
			for (int i = 0; i < 4; i++) {
				Assert.Equal(quad.vertices[i].y > 0f ? background.topColor : background.bottomColor, quad.colors[i]);
			}
			// A timed change of theme takes the score from the last theme's colour to the next's, both white.
			background.Reset();
			background.SetThemeWithIndex(1);
			Engine.RunFrames(10);
			Assert.Equal(Color.white, GLTUI.GetScreen<KAGameUIScreen>().scoreLabel.color);

			// The cloud ring turns by its rotation per second, 0.05 degrees a second.
			Transform clouds = GameObject.Find("Clouds").transform;
			float cloudsAt = clouds.eulerAngles.y;
			Engine.RunFrames(60);
			Assert.Equal(0.05f, Mathf.DeltaAngle(cloudsAt, clouds.eulerAngles.y), 3);

			// A swipe across half the screen turns the menu's spin, and not the game's platform, whose
			// controls wait for a round; the windmill's blades turn with the spin.
			Transform spin = GameObject.Find("CamSpin").transform;
			Transform windmill = GameObject.Find("Windmill").transform;
			float platformAngle = CHGameManager.Platform.Angle;
			Engine.Touch(100f, 700f);
			Engine.Frame();
			Engine.Drag(420f, 700f);
			Engine.Release();
			Engine.RunFrames(60);
			Assert.True(Mathf.Abs(Mathf.DeltaAngle(0f, spin.eulerAngles.y)) > 90f);
			Assert.Equal(0f, Mathf.DeltaAngle(spin.eulerAngles.y, windmill.eulerAngles.z), 1);
			Assert.Equal(platformAngle, CHGameManager.Platform.Angle);

			// Turbo on in the menu: half a second later a lightning sprite shows and its light flashes.
			KALightning lightning = GameObject.Find("Lightning0").GetComponent<KALightning>();
			Material sea = GameObject.Find("Sea").GetComponent<Renderer>().material;
			Assert.False(lightning.spriteRenderer.enabled);
			KATurboManager.TriggerTurboModeActivated();
			Assert.Equal(70f, sea.GetFloat("_WaveSpeed"));
			Engine.RunFrames(33);
			Assert.True(lightning.spriteRenderer.enabled);
			Assert.True(lightning.flashLight.intensity > 0.5f);
			KATurboManager.TriggerTurboModeDeactivated();
			Assert.Equal(30f, sea.GetFloat("_WaveSpeed"));

			// The volcano's looping clip sends its eruption event.
			KAVolcano volcano = GameObject.Find("Volcano").GetComponent<KAVolcano>();
			for (int i = 0; i < 600 && !volcano.eruptParticleSystems[0].isPlaying; i++) {
				Engine.Frame();
			}
			Engine.RunFrames(2);
			Assert.All(volcano.eruptParticleSystems, system => Assert.True(system.isPlaying));
			Assert.True(volcano.eruptLight.intensity > 4f);
			KALavaSpit[] spits = UnityEngine.Object.FindObjectsOfType<KALavaSpit>();
			Assert.Equal(5, spits.Length);
			Assert.All(spits, spit => Assert.InRange(spit.GetComponent<Rigidbody>().velocity.y, 0f, volcano.eruptPhysSpawner.spawnPower));
			Assert.Empty(faults);
		} finally {
			Engine.LogReceived -= listen;
			if (KATurboManager.TurboMode) {
				KATurboManager.TriggerTurboModeDeactivated();
			}
		}
	}
}
