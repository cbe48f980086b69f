/* The start's effects, through the rounds of RoundTests: the game-state controllers switch their parts
 * between the menu and the round, and the god rocks fly in god mode; the fireball hisses while it shows; in a round the
 * angel flaps and floats, the rock moves, the sky camera moves against the ball, the ribbon cutter follows it into the
 * ribbons' camera and the fireball's trail is a disc; in the menu the surfaces scroll, the play button shimmers, the
 * monster's orbit swaps it behind and in front, the frame sits at the screen's centre and the heart gem stays locked. */
using UnityEngine;
using Xunit;

public partial class RoundTests {
	// Whether each part a state controller switches is on: the round's parts, then the menu's.
	static bool[] Switched() {
		return new[] {
			CHGameManager.Ball.enabled,
			Object.FindObjectOfType<CHLiquid>().enabled,
			Object.FindObjectOfType<KAGodRocks>().enabled,
			GameObject.Find("LavaSparks").GetComponent<ParticleSystem>().enableEmission,
			GameObject.Find("RoundLight").GetComponent<Light>().enabled,
			GameObject.Find("LavaGlowMesh").GetComponent<Color32Mesh>().enabled,
			GameObject.Find("HeatGrid").GetComponent<TriGrid32>().enabled,
			GameObject.Find("HeatBrush").GetComponent<TriGridBrush>().enabled,
			Object.FindObjectOfType<FloatyMovement>().enabled,
			Object.FindObjectOfType<RendererSet>().Enabled,
			Object.FindObjectOfType<CHFireBall>().GetComponent<AudioSource>().enabled,
			GameObject.Find("MenuGrid").GetComponent<TriGridSpriteRenderer>().enabled,
			Object.FindObjectOfType<KAMenuCamera>().GetComponent<Camera>().enabled,
			Object.FindObjectOfType<KAHeartGem>().GetComponent<Renderer>().enabled,
			Object.FindObjectOfType<KALoadingComplete>().camSpin.GetComponent<DORVEZAPanableRotator>().enabled
		};
	}

	[Fact]
	public void StateControllersSwitchTheirPartsBetweenRoundAndMenuAndTheGodRocksFlyInGodMode() {
		bool[] round = { true, true, true, true, true, true, true, true, true, true, true, false, false, false, false };
		StartRound();
		Assert.Equal(round, Switched());
		ParticleSystem rocks = Object.FindObjectOfType<KAGodRocks>().rockEmitter;
		Assert.False(rocks.isPlaying);
		PlayUntil(() => CHGameManager.GodModeEnabled, 1200);
		Engine.Frame();
		Assert.True(rocks.isPlaying);

		CHGameManager.LoadMainMenu();
		RunUntil(() => KAGameStateManager.GameState == KAGameState.Menu, 300);
		Assert.Equal(System.Array.ConvertAll(round, on => !on), Switched());
		// The menu camera went back to where the scene put it, not to the origin.
		Assert.Equal(new Vector3(0f, 2f, -10f), Object.FindObjectOfType<KAMenuCamera>().transform.localPosition);
	}

	[Fact]
	public void GameObjectControllerBackInItsStateBeforeItsDelayStaysActive() {
		KAGameStateManager.SetGameState(KAGameState.Game);
		KAGameObjectController controller = null;
		Engine.Build(() => controller = new GameObject("controlled").AddComponent<KAGameObjectController>());
		KAGameStateManager.SetGameState(KAGameState.Menu);
		Engine.RunFrames(30);
		Assert.True(controller.gameObject.activeSelf);
		KAGameStateManager.SetGameState(KAGameState.Game);
		Engine.RunFrames(60);
		Assert.True(controller.gameObject.activeSelf);
	}

	[Fact]
	public void FireballHissesWhileItShows() {
		StartRound();
		LoseAPiece();
		AudioSource hiss = Object.FindObjectOfType<CHFireBall>().GetComponent<AudioSource>();
		ForceFireballs(true);
		PlayUntil(() => CHGameManager.Ball.CurrentShape.IsFireball, 600);
		Assert.True(hiss.isPlaying);
		ForceFireballs(false);
		PlayUntil(() => !CHGameManager.Ball.CurrentShape.IsFireball, 600);
		Engine.RunFrames(60);
		Assert.False(hiss.isPlaying);
	}

	[Fact]
	public void InARoundTheAngelFlapsAndFloatsTheRockMovesAndTheSkyCameraAndRibbonCutterFollowTheBall() {
		StartRound();
		Transform angel = GameObject.Find("Angel").transform, wing = angel.Find("WingRight"), halo = angel.Find("Halo");
		Transform rock = GameObject.Find("FloatingRock").transform;
		Vector3 angelAt = angel.localPosition, haloAt = halo.localPosition, rockAt = rock.position;
		Quaternion wingAt = wing.localRotation;
		Engine.RunFrames(20);
		Assert.NotEqual(angelAt, angel.localPosition);
		Assert.NotEqual(haloAt, halo.localPosition);
		Assert.NotEqual(wingAt, wing.localRotation);
		Assert.NotEqual(rockAt, rock.position);

		// Without a halo, which its Start allows, the angel flaps on with no fault.
		int faults = 0;
		System.Action<LogType, string> listen = (type, text) => faults += type == LogType.Exception ? 1 : 0;
		Engine.LogReceived += listen;
		angel.GetComponent<CHAngel>().halo = null;
		wingAt = wing.localRotation;
		Engine.RunFrames(5);
		Engine.LogReceived -= listen;
		Assert.Equal(0, faults);
		Assert.NotEqual(wingAt, wing.localRotation);

		Transform ball = CHGameManager.Ball.transform, sky = GameObject.Find("SkyCamera").transform;
		Vector3 anchor = new Vector3(0f, 0f, -20f);
		Assert.Equal(anchor.y + (ball.position.y - anchor.y) * 0.05f, sky.position.y, 1);
		KARibbonCutter cutter = Object.FindObjectOfType<KARibbonCutter>();
		Vector3 seen = cutter.targetCamera.ViewportToWorldPoint(cutter.sourceCamera.WorldToViewportPoint(ball.position));
		Assert.Equal(seen.y, cutter.transform.position.y, 1);
		Assert.Equal(9, Object.FindObjectOfType<CHFireTrail>().GetComponent<MeshFilter>().mesh.vertices.Length);
	}

	[Fact]
	public void InTheMenuTheSurfacesScrollThePlayButtonShimmersTheMonsterOrbitsAndTheHintShowsWithItsKey() {
		DORVEZABasicData.SetBool("__lorritra_", true);
		Boot();
		Material flow = GameObject.Find("LavaFlow").GetComponent<Renderer>().material;
		Material face = GameObject.Find("RockFace").GetComponent<Renderer>().material;
		UnityEngine.UI.RawImage shimmer = GameObject.Find("Shimmer").GetComponent<UnityEngine.UI.RawImage>();
		Vector2 flowAt = flow.mainTextureOffset, bumpsAt = face.GetTextureOffset("_BumpMap");
		float shimmerAt = shimmer.uvRect.x;
		Engine.RunFrames(10);
		Assert.Equal(1f, flow.GetFloat("_Glow"));
		Assert.True(flow.mainTextureOffset.y < flowAt.y);
		Assert.True(face.GetTextureOffset("_BumpMap").x > bumpsAt.x);
		RunUntil(() => shimmer.uvRect.x != shimmerAt, 180);

		GameObject monster = Object.FindObjectOfType<KAMonsterUIOrbit>().monsterObject;
		RunUntil(() => monster.layer == LayerMask.NameToLayer("Monster"), 240);
		RunUntil(() => monster.layer == LayerMask.NameToLayer("MonsterUI"), 240);

		Animator hint = Object.FindObjectOfType<KATutorialUIAnimation>().animator;
		Assert.True(hint.enabled && hint.GetCurrentAnimatorStateInfo(0).IsName("Hint"));
	}
}
