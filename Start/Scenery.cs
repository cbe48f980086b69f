/*
 * The game scene's scenery, as the editor laid it out around the platform: one root "Scenery"
 * with the storm (two lightning sprites tagged "Lightning" that the game manager flashes in god
 * mode, one of them flashing in the menu while turbo is on, a flashing sky light, a bolt that key H
 * fires, a cloud spawner), the volcano (its looping clip erupts every ten seconds: the eruption
 * plays its smoke, fires a burst of lava spits from their pool and shakes the menu's spin), a
 * flickering lava glow, a lava bubble that pops
 * into a fireball, a lava cover for a platform piece, the drifting cloud ring, the stars, the sea
 * and its foam, the islanders and the windmill that turns with the menu's spin. The lava spits'
 * splash keeper is a root of its own, as a persistent instance must be.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Scenery {
	public static void Build() {
		Transform root = Parts.Node("Scenery").transform;
		Transform spin = Object.FindObjectOfType<KASwipePlatform>().transform;
		Storm(root);
		Volcano(root, spin);
		Sky(root);
		Island(root, spin);
	}

	// The lightning: the sprites the game manager finds by their tag, the sky's own flashes, the
	// bolt and the storm cloud's spawner.
	static void Storm(Transform root) {
		for (int i = 0; i < 2; i++) {
			KALightning lightning = Parts.Add<KALightning>("Lightning" + i, root, strike => {
				strike.tag = "Lightning";
				strike.transform.localPosition = new Vector3(i == 0 ? -8f : 8f, 12f, 40f);
				for (int frame = 0; frame < 3; frame++) {
					strike.spriteFrames.Add(Resources.Load<Sprite>("LightningFrame" + frame));
				}
			});
			if (i == 0) {
				lightning.gameObject.AddComponent<KALightningTrigger>();
			}
		}
		Parts.Add<KALightningLight>("StormLight", root);
		Parts.Add<KALightningBolt>("LightningBolt", root);
		Parts.Add<KALightningCloudSpawner>("StormCloudSpawner", root, spawner => {
			spawner.transform.localPosition = new Vector3(0f, 14f, 45f);
			spawner.maxSpawnCount = 10;
			spawner.lifeTime = new MinMax { min = 2f, max = 4f };
			spawner.scaleRange = new MinMax { min = 1f, max = 3f };
			spawner.speedRange = new MinMax { min = 0.5f, max = 1f };
			spawner.rotationSpeedRange = new MinMax { min = 0.5f, max = 1f };
		});
	}

	// The volcano behind the platform: its eruption spawner hands out lava spits from their pool
	// (emptied when a round starts) and the spits return themselves once they fall below the
	// splash line; the glow flickers; a lava bubble grows and pops into a fireball; a lava cover
	// waits hidden for a platform piece.
	static void Volcano(Transform root, Transform spin) {
		Parts.Add<KAVolcano>("Volcano", root, volcano => {
			volcano.transform.localPosition = new Vector3(-12f, -2f, 35f);
			Parts.Shown(volcano.gameObject, PrimitiveType.Cylinder);
			Animator eruption = volcano.gameObject.AddComponent<Animator>();
			eruption.defaultState = "Erupt";
			eruption.clips["Erupt"] = Parts.Clip(10f, true, (8f, "OnErupt"));
			volcano.camSpin = spin.gameObject;
			volcano.eruptParticleSystems = new List<ParticleSystem>();
			foreach (string smoke in new[] { "EruptSmoke", "EruptSparks" }) {
				ParticleSystem system = Parts.Node(smoke, volcano.transform).AddComponent<ParticleSystem>();
				system.playOnAwake = false;
				system.loop = false;
				volcano.eruptParticleSystems.Add(system);
			}
			KALavaSpitPrefabPool pool = Parts.Add<KALavaSpitPrefabPool>("LavaSpitPool", volcano.transform, spits => {
				spits.gameObject.AddComponent<KAGameStatePrefabPoolClearer>();
				spits.prefab = Engine.Prefab(Parts.Add<KALavaSpit>("LavaSpit", null, spit => {
					Parts.Shown(spit.gameObject, PrimitiveType.Sphere);
					spit.gameObject.AddComponent<Rigidbody>();
				})).gameObject;
			});
			volcano.eruptPhysSpawner = Parts.Add<DORVEZAPhysicsSpawner>("EruptSpawner", volcano.transform, spawner => {
				spawner.transform.localPosition = new Vector3(0f, 1f, 0f);
				spawner.objectPool = pool;
				spawner.spawnInterval = 0f;
				spawner.spawnPower = 3f;
				spawner.autoDestroyDelay = 0f;
				spawner.spawnBurst = new DORVEZAPhysicsSpawnerBurst { count = 5, interval = -1f };
			});
		});
		Parts.Add<LightFlicker>("LavaGlow", root, glow => glow.transform.localPosition = new Vector3(-12f, 0f, 35f));
		Parts.Add<CHLavaBubble>("LavaBubble", root, bubble => {
			bubble.transform.localPosition = new Vector3(4f, -3f, 8f);
			Parts.Shown(bubble.gameObject, PrimitiveType.Sphere);
		});
		Parts.Add<KALavaCover>("LavaCover", root, cover => {
			Parts.Shown(cover.gameObject, PrimitiveType.Quad);
			cover.GetComponent<Renderer>().enabled = false;
		});
		Parts.Add<KALavaSpitParticleManager>("LavaSpitParticleManager");
	}

	// The ring of clouds that turns a little each frame, each cloud bobbing about its place, and
	// the stars: a field of star particles and a few pulsing stars.
	static void Sky(Transform root) {
		Parts.Add<CHCloudSystem>("Clouds", root, clouds => {
			clouds.rotationPerSecond = new Vector3(0f, 0.05f, 0f);
			for (int i = 0; i < 3; i++) {
				Parts.Add<CHCloud>("Cloud" + i, clouds.transform, cloud => {
					cloud.transform.localPosition = Quaternion.Euler(0f, i * 120f, 0f) * new Vector3(0f, 10f, 30f);
					cloud.movementRange = new Vector3(1f, 0.3f, 0f);
					cloud.movementSpeed = 0.2f;
					Parts.Shown(cloud.gameObject, PrimitiveType.Sphere);
				});
			}
		});
		Parts.Add<KABackgroundStarParticleController>("StarField", root, stars => {
			stars.transform.localPosition = new Vector3(0f, 20f, 60f);
			stars.transform.localScale = new Vector3(60f, 20f, 1f);
			stars.GetComponent<ParticleSystem>().playOnAwake = false;
		});
		for (int i = 0; i < 3; i++) {
			Parts.Add<CHBackgroundStar>("Star" + i, root, star => {
				star.transform.localPosition = new Vector3(-10f + i * 10f, 18f + i, 55f);
				Parts.Shown(star.gameObject, PrimitiveType.Quad);
			});
		}
	}

	// The sea round the island and its scrolling foam, the islanders hopping about and the
	// windmill whose blades follow the menu's spin.
	static void Island(Transform root, Transform spin) {
		Parts.Add<KASea>("Sea", root, sea => {
			sea.transform.localPosition = new Vector3(0f, -5f, 0f);
			sea.transform.localScale = new Vector3(200f, 1f, 200f);
			sea.gameObject.AddComponent<MeshFilter>().sharedMesh = Parts.GridMesh(8);
			sea.gameObject.AddComponent<MeshRenderer>();
		});
		Parts.Add<KASeaUVOffset>("SeaFoam", root, foam => {
			foam.transform.localPosition = new Vector3(0f, -4.9f, 0f);
			Parts.Shown(foam.gameObject, PrimitiveType.Plane);
		});
		for (int i = 0; i < 3; i++) {
			Parts.Add<KAIslander>("Islander" + i, root, islander => {
				islander.transform.localPosition = new Vector3(-14f + i * 1.5f, -3f, 32f);
				Parts.Shown(islander.gameObject, PrimitiveType.Capsule);
			});
		}
		Parts.Add<KAWindmill>("Windmill", root, windmill => {
			windmill.transform.localPosition = new Vector3(10f, -2f, 30f);
			windmill.target = spin;
			Parts.Shown(windmill.gameObject, PrimitiveType.Cube);
		});
	}
}
