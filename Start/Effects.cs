/*
 * The game scene's effects, as the editor laid them out: one root "Effects" with the parts that
 * KAGameStateManager's state switches on and off (each controller beside the component it
 * switches: the round's god rocks, lava sparks, light, glow mesh and heat grid, the menu's camera,
 * heart gem, grid and panned spin; the ball, the lava and the fireball's hiss are switched the same
 * way), the things that move by themselves (a flapping angel that floats in the round, a floating
 * rock, a sky camera that moves against the ball, the fireball's trail, a frame pinned to the
 * screen), the scrolling surfaces (a lava flow and a rock face), a cluster of lava spit spawners
 * that waits for a Trigger, and the score ribbons with the cutter that follows the ball into their
 * camera. The fireball's hiss gets its clip; the coin rush gets its moon. The screens get theirs
 * through Defaults: a spinner on the loading screen, a shimmer on the play button, a monster
 * orbiting the main menu (its clip swaps it behind and in front of the menu) and the tutorial's
 * hint animation, which stays only while its own key is saved as 1.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Effects {
	/// What the screens' prefabs carry (called with the scenes' defaults).
	public static void Defaults() {
		Parts.Default<KALoadingScreen>(loading => Parts.Add<UIRotator>("Spinner", loading.transform, spinner => spinner.speed = 6f));
		Parts.Default<KAPlayButton>(play => Parts.Add<KAShimmerMask>("Shimmer", play.transform));
		Parts.Default<KAMainMenuScreen>(menu => Parts.Add<KAMonsterUIOrbit>("MonsterOrbit", menu.transform, orbit => {
			Animator animator = orbit.gameObject.AddComponent<Animator>();
			animator.defaultState = "Orbit";
			animator.clips["Orbit"] = new AnimationClip {
				length = 4f,
				isLooping = true,
				events = new[] { new AnimationEvent { time = 1f, functionName = "SwapToBack" }, new AnimationEvent { time = 3f, functionName = "SwapToFront" } }
			};
		}));
		Parts.Default<KATutorialScreen>(tutorial => Parts.Add<KATutorialUIAnimation>("TutorialHint", tutorial.transform, hint => {
			hint.animator = hint.GetComponent<Animator>();
			hint.animator.enabled = false;
			hint.animator.defaultState = "Hint";
			hint.animator.clips["Hint"] = new AnimationClip { length = 2f, isLooping = true };
		}));
	}

	public static void Build() {
		Transform root = Parts.Node("Effects").transform;
		Transform ball = Object.FindObjectOfType<CHBounceShape>().transform;
		Controllers(root);
		Motion(root, ball);
		Surfaces(root);
		Ribbons(root, ball);
		Sound();
	}

	/// The coin rush's moon, high over the rush, looking as it does with no finger down.
	public static void BuildCoinRush(Transform root) {
		Parts.Add<KAMoon>("Moon", root, moon => {
			moon.transform.localPosition = new Vector3(0f, 12f, 10f);
			Parts.Shown(moon.gameObject, PrimitiveType.Quad);
		});
	}

	// Each controller switches the component beside it on in its state (and while loading) and off
	// in the others: the round's parts in Game, the menu's in Menu.
	static void Controllers(Transform root) {
		Object.FindObjectOfType<CHBounceShape>().gameObject.AddComponent<KABounceShapeController>();
		Object.FindObjectOfType<CHLiquid>().gameObject.AddComponent<KALiquidController>();
		GameObject fireball = Object.FindObjectOfType<CHFireBall>().gameObject;
		fireball.AddComponent<KAAudioSourceController>();
		GameObject spin = Object.FindObjectOfType<KASwipePlatform>().gameObject;
		spin.AddComponent<DORVEZAPanableRotator>();
		spin.AddComponent<KAPanableRotatorController>().activeState = KAGameState.Menu;

		Parts.Add<KAGodRocks>("GodRocks", root, rocks => rocks.transform.localPosition = new Vector3(0f, -3f, 6f)).gameObject.AddComponent<KAGodRockController>();
		ParticleSystem sparks = Parts.Add<ParticleSystem>("LavaSparks", root);
		sparks.transform.localPosition = new Vector3(0f, -4f, 0f);
		sparks.gameObject.AddComponent<KAParticleController>();
		Parts.Add<Light>("RoundLight", root).gameObject.AddComponent<KALightController>();
		Parts.Add<Color32Mesh>("LavaGlowMesh", root, glow => {
			glow.transform.localPosition = new Vector3(0f, -4.5f, 0f);
			glow.transform.localScale = new Vector3(12f, 1f, 12f);
			Parts.Shown(glow.gameObject, Parts.GridMesh(5));
		}).gameObject.AddComponent<KAColor32MeshController>();
		Parts.Add<TriGrid32>("HeatGrid", root, grid => {
			grid.transform.localPosition = new Vector3(-10f, 20f, 40f);
			grid.width = grid.height = 9;
			grid.colorSet = new WeightedColorSet { colors = new List<WeightedColor> { new WeightedColor { color = Color.clear, weight = 1 }, new WeightedColor { color = KAColor.Red, weight = 1 } } };
			TriGridBrush brush = Parts.Add<TriGridBrush>("HeatBrush", grid.transform, heat => {
				for (int i = 0; i < 25; i++) {
					heat.points.Add(new TriGridPoint { Position = new Vector2(i % 5 - 2, i / 5 - 2) * 0.25f, Value = 100f });
				}
			});
			brush.gameObject.AddComponent<KATriGridBrushController>();
			grid.affectors.Add(brush);
			grid.gameObject.AddComponent<KATriGrid32Controller>();
		});
		Parts.Add<TriGridSpriteRenderer>("MenuGrid", root, grid => {
			grid.transform.localPosition = new Vector3(10f, 20f, 40f);
			grid.gameObject.AddComponent<KATriGridSpriteRendererController>().activeState = KAGameState.Menu;
		});
		Parts.Add<KAMenuCamera>("MenuCamera", root, menu => {
			menu.transform.localPosition = new Vector3(0f, 2f, -10f);
			menu.zoomLocalPosition = new Vector3(0f, 0f, 3f);
			menu.gameObject.AddComponent<KACameraController>().activeState = KAGameState.Menu;
		});
		Parts.Add<KAHeartGem>("HeartGem", root, gem => {
			gem.transform.localPosition = new Vector3(3f, -3f, 8f);
			Parts.Shown(gem.gameObject, PrimitiveType.Sphere);
			gem.gameObject.AddComponent<KARendererController>().activeState = KAGameState.Menu;
		});
	}

	// The angel flaps its wings, bobs its halo and floats about its place, shown and floating in the
	// round only; the rock moves up and down at the game's speed; the sky camera moves against the
	// ball; the fireball's trail is a disc of triangles it builds (again on Space).
	static void Motion(Transform root, Transform ball) {
		Parts.Add<CHAngel>("Angel", root, angel => {
			angel.transform.localPosition = new Vector3(-6f, 8f, 20f);
			angel.halo = Shown("Halo", angel.transform, PrimitiveType.Cylinder, new Vector3(0f, 1f, 0f));
			angel.angelWingLeft = Shown("WingLeft", angel.transform, PrimitiveType.Quad, new Vector3(-0.6f, 0f, 0f));
			angel.angelWingRight = Shown("WingRight", angel.transform, PrimitiveType.Quad, new Vector3(0.6f, 0f, 0f));
			angel.gameObject.AddComponent<FloatyMovement>().movementBounds = new Vector3(0.5f, 0.3f, 0f);
			angel.gameObject.AddComponent<KAFloatyMovementStateController>();
			angel.gameObject.AddComponent<RendererSet>();
			angel.gameObject.AddComponent<KARendererSetController>();
			angel.gameObject.AddComponent<Transformer>();
		});
		Parts.Add<CHMovingPlatform>("FloatingRock", root, rock => {
			rock.transform.localPosition = new Vector3(8f, -2f, 25f);
			rock.movementRange = new Vector3(0f, 0.5f, 0f);
			Parts.Shown(rock.gameObject, PrimitiveType.Cube);
		});
		Parts.Add<CameraTrack>("SkyCamera", root, sky => {
			sky.transform.localPosition = new Vector3(0f, 0f, -20f);
			sky.gameObject.AddComponent<Camera>();
			sky.trackTarget = ball;
			sky.trackAxis = new Vector3(0.05f, 0.05f, 0f);
		});
		Parts.Add<CHFireTrail>("FireTrail", Object.FindObjectOfType<CHFireBall>().transform, trail => trail.radius = 0.6f);
		Parts.Add<ScreenAnchor>("ScreenFrame", root, frame => {
			frame.gameObject.AddComponent<ScreenSizer>().stretchHorizontal = true;
			Parts.Shown(frame.gameObject, PrimitiveType.Quad);
		});
	}

	// A lava flow down the volcano's side scrolls and glows through its own material; a rock face
	// scrolls its texture and its bumps together.
	static void Surfaces(Transform root) {
		Parts.Add<MaterialPropertySetter>("LavaFlow", root, flow => {
			flow.transform.localPosition = new Vector3(-12f, -1f, 34f);
			flow.propertyId = "_Glow";
			flow.propertyValue = 1f;
			Parts.Shown(flow.gameObject, PrimitiveType.Quad);
			flow.meshRenderer.sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
			flow.gameObject.AddComponent<TextureOffset>().offset = new Vector2(0f, -1f);
		});
		Parts.Add<CHBumpedSurface>("RockFace", root, rock => {
			rock.transform.localPosition = new Vector3(12f, 0f, 36f);
			rock.offsetPerSecond = new Vector2(0.05f, 0f);
			Parts.Shown(rock.gameObject, PrimitiveType.Quad);
		});
		Parts.Add<DORVEZAPhysicsSpawnerCluster>("LavaSpitCluster", root, cluster => {
			PrefabPoolComponent pool = Object.FindObjectOfType<KALavaSpitPrefabPool>();
			foreach (float x in new[] { -14f, -10f }) {
				cluster.spawners.Add(Parts.Add<DORVEZAPhysicsSpawner>("Spawner", cluster.transform, spawner => {
					spawner.transform.localPosition = new Vector3(x, -3f, 34f);
					spawner.objectPool = pool;
					spawner.spawnInterval = 0f;
					spawner.spawnPower = 3f;
					spawner.autoDestroyDelay = 0f;
					spawner.spawnBurst = new DORVEZAPhysicsSpawnerBurst { count = 0 };
				}));
			}
		});
	}

	// The score ribbons drawn by their own camera, and the cutter that follows the ball from the
	// game's camera into the ribbons' camera.
	static void Ribbons(Transform root, Transform ball) {
		KARibbonManager ribbons = Parts.Add<KARibbonManager>("Ribbons", root);
		ribbons.ribbonRenderCamera.enabled = false;
		Parts.Add<KARibbonCutter>("RibbonCutter", root, cutter => {
			cutter.trackTransform = ball;
			cutter.sourceCamera = Object.FindObjectOfType<CHGameCamera>().GetComponent<Camera>();
			cutter.targetCamera = ribbons.ribbonRenderCamera;
		});
	}

	// The fireball's hiss: the fireball plays the audio source its RequireComponent gives it (in place
	// of the blank part for its field), looping its clip while the fireball shows.
	static void Sound() {
		CHFireBall fireball = Object.FindObjectOfType<CHFireBall>();
		Object.DestroyImmediate(fireball.audioSource.gameObject);
		fireball.audioSource = fireball.GetComponent<DORVEZAAudioSource>();
		AudioSource hiss = fireball.GetComponent<AudioSource>();
		hiss.clip = Resources.Load<AudioClip>("Sounds/Fireball");
		hiss.loop = true;
		hiss.playOnAwake = false;
	}

	static Transform Shown(string name, Transform parent, PrimitiveType shape, Vector3 position) {
		GameObject go = Parts.Node(name, parent);
		go.transform.localPosition = position;
		Parts.Shown(go, shape);
		return go.transform;
	}
}
