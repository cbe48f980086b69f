/*
 * The build's scenes, as the editor would have laid them out: the entry scene (index 0), the
 * loading screen, the game scene, the coin rush and one scene for each screen. Each is built from
 * the game's classes that it holds; Parts fills what their fields read. The screens that the game
 * only ever looks up are preloaded by the loading screen; the others are loaded when presented.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {
	public const int Entry = 0;
	public const int LoadingScreen = 1;
	public const int Main = 2;
	public const int CoinRush = 3;

	static readonly List<DORVEZAScreenInformation> preloaded = new List<DORVEZAScreenInformation>();

	static Scenes() {
		Defaults();
	}
	static int nextIndex;

	/// Registers every scene with the engine.
	public static void Register() {
		preloaded.Clear();
		nextIndex = CoinRush + 1;
		Engine.RegisterScene(Entry, "Entry", () => Parts.Add<KALoadingEntryScreen>("KALoadingEntryScreen"));
		Engine.RegisterScene(LoadingScreen, "LoadingScreen", BuildLoadingScreen);
		Engine.RegisterScene(Main, "Main", BuildMain);
		Engine.RegisterScene(CoinRush, "CoinRush", BuildCoinRush);

		Screen<KAMainMenuScreen>("MainMenu", true);
		Screen<KAGameUIScreen>("GameUI", true, ui => EventButton(ui.pauseButton.gameObject, UIControllerEventKey.OnPauseButtonPressed));
		Screen<KAGameUIOverlayScreen>("GameUIOverlay", true);
		Screen<KAPauseScreen>(KANO.Screen.Pause, true, pause => {
			Hidden(pause);
			EventButton(Parts.Node("PauseResumeButton", pause.contents.transform), UIControllerEventKey.OnPauseButtonPressed);
			EventButton(Parts.Node("PauseRestartButton", pause.contents.transform), UIControllerEventKey.OnRestartButtonPressed);
			EventButton(Parts.Node("PauseQuitButton", pause.contents.transform), UIControllerEventKey.OnQuitButtonPressed);
		});
		Screen<KATutorialScreen>("TutorialScreen", true, Hidden);
		Screen<KACountdownScreen>("CountdownScreen", true);
		Screen<KAColorOverlayScreen>("ColorOverlay", true);
		Screen<KAEndScreenOverlay>("EndScreenOverlay", true);

		Screen<KALeaderboardScreen>("LeaderboardScreen", false, leaderboard => Parts.Add<KAFriendsList>("FriendsList", leaderboard.contents.transform));
		Screen<KAQuitGameModal>("QuitGameModal", false);
		Screen<KASelectLanguageModal>("SelectLanguageModal", false);
		Screen<KASettingsScreen>(KANO.Screen.Settings, false, SettingsParts);
		Screen<KAOutOfLivesModal>(KANO.Screen.OutOfLives, false);
		Screen<KANotificationSettingsModal>("NotificationSettingsModal", false);
		Screen<KANoFBLeaderboardModal>("NoFBLeaderboardModal", false);
		Screen<KAPurchaseTurboModal>("PurchaseTurboModal", false);
		Screen<KARestartLivesModal>("RestartLivesModal", false);
		Screen<KAErrorModal>("ErrorModal", false);
		Screen<KAHeartRewardModal>("HeartRewardModal", false);
	}

	// A circle the ball's collider sets off (small enough that a formation's coins do not touch).
	static void Trigger(GameObject go, float radius) {
		CircleCollider2D trigger = go.AddComponent<CircleCollider2D>();
		trigger.radius = radius;
		trigger.isTrigger = true;
	}

	// A screen whose own Awake takes the place of DORVEZAScreen's: the editor saved it with its
	// contents, canvas, camera and raycaster off, and it is kept across levels as that Awake would.
	static void Hidden(DORVEZAScreen screen) {
		screen.contents.SetActive(false);
		screen.canvas.enabled = false;
		screen.canvas.GetComponent<GraphicRaycaster>().enabled = false;
		screen.UICamera.enabled = false;
		UnityEngine.Object.DontDestroyOnLoad(screen);
	}

	// A push button that raises a UIController event through its helper, as the editor hooked it.
	static void EventButton(GameObject go, UIControllerEventKey key) {
		UIControllerEventHelper helper = go.AddComponent<UIControllerEventHelper>();
		helper.uiEvent = key;
		Parts.PushButton(go).onClick.AddListener(helper.Trigger);
	}

	// The settings the game's prefabs carry: the play button has a heart for each of the three lives,
	// a language choice is a button showing its flag,
	// an image sequence has frames (blank art),
	// a widget shows a label, a coin and a mask are triggers,
	// a mask moves between places over the platform and wears one of four masks,
	// the resume countdown's number counts down a second at a time while the game is paused,
	// the hat unlock's clips call its controller back at their moments (state names as it plays them).
	static void Defaults() {
		Interface.Defaults();
		Parts.Default<DORVEZA.UI.GLUIWidget>(widget => {
			if (widget.GetComponent<Graphic>() == null) {
				widget.gameObject.AddComponent<Text>();
			}
		});
		Parts.Default<KASettingsScreen>(settings => Parts.Add<ScrollRect>("Scroll", settings.transform));
		Parts.Default<KALeaderboardScreen>(leaderboard => Parts.Add<ScrollRect>("Scroll", leaderboard.transform));
		Parts.Default<KASelectLanguageModal>(modal => modal.languageButtonPrefab = Engine.Prefab(Parts.Add<SelectLanguageButton>("LanguageChoice", null, choice => {
			choice.uibutton = choice.gameObject.AddComponent<Button>();
		})).gameObject);
		Parts.Default<KAPlayButton>(play => {
			play.heartContainers = new List<GameObject>();
			for (int i = 0; i < 3; i++) {
				play.heartContainers.Add(Parts.Node("Heart" + i, play.transform));
			}
		});
		Parts.Default<ImageSequence>(sequence => {
			for (int i = 0; i < 4; i++) {
				sequence.sprites.Add(Resources.Load<Sprite>(sequence.name + i));
			}
		});
		Parts.Default<KACoin>(coin => Trigger(coin.gameObject, 0.2f));
		Parts.Default<KAMovingCollectable>(mask => {
			mask.moveLocations.AddRange(new[] { new Vector2(-1.5f, 4f), new Vector2(0f, 5f), new Vector2(1.5f, 4f), new Vector2(0f, 3f) });
			Trigger(mask.gameObject, 0.5f);
			for (int i = 0; i < 4; i++) {
				mask.maskPrefabs.Add(Engine.Prefab(Parts.Add<KAMask>("Mask" + i)));
			}
		});
		Parts.Default<KACountdownNumber>(number => {
			Animator animator = number.gameObject.AddComponent<Animator>();
			animator.updateMode = AnimatorUpdateMode.UnscaledTime;
			animator.defaultState = "Countdown";
			animator.clips["Countdown"] = Parts.Clip(3f, false, (1f, "DecrementCounter"), (2f, "DecrementCounter"), (3f, "DecrementCounter"));
		});
		Parts.Default<KAHatUnlockAnimationController>(hats => {
			Dictionary<string, AnimationClip> clips = hats.GetComponent<Animator>().clips;
			clips["HatReveal"] = Parts.Clip(1f, false, (0.5f, "OnRevealVisible"));
			clips["HatUnlock"] = Parts.Clip(1.5f, false, (0.5f, "OnUnlockFullsize"), (1.5f, "OnUnlockComplete"));
			clips["HatUnlockHide"] = Parts.Clip(0.5f, false, (0.2f, "OnUnlockHideFlash"), (0.5f, "OnUnlockHideComplete"));
			clips["HatHide"] = Parts.Clip(0.5f, false, (0.5f, "OnHideComplete"));
		});
		Effects.Defaults();
	}

	// A screen scene: one root holding the screen and its slide in and out, its canvas answering
	// events, kept across levels.
	static void Screen<T>(string sceneName, bool preload, Action<T> wire = null) where T : DORVEZAScreen {
		int index = nextIndex++;
		Engine.RegisterScene(index, sceneName, () => {
			T screen = Parts.Add<T>(sceneName);
			screen.gameObject.AddComponent<DORVEZAScreenTransition>();
			screen.keepAliveAcrossScenes = true;
			screen.opacity = DORVEZA.Opacity.Transparent;
			if (screen.canvas != null && screen.canvas.GetComponent<GraphicRaycaster>() == null) {
				screen.canvas.gameObject.AddComponent<GraphicRaycaster>();
			}
			Parts.Buttons(screen);
			wire?.Invoke(screen);
			Interface.Screen(screen);
		});
		if (preload) {
			preloaded.Add(new DORVEZAScreenInformation { scene = index, screenTypeName = typeof(T).FullName });
		}
	}

	// The settings' switches among its contents: sound effects and music saved under their
	// settings keys, the Facebook connection (never on here), a saved switch that only the full
	// game may change and the tutorial's replay.
	static void SettingsParts(KASettingsScreen settings) {
		Transform contents = settings.contents.transform;
		Toggle<DataToggleButtonController>("SoundEffectsToggle", contents, toggle => toggle.dataKey = KANO.Setting.SoundEffects);
		Toggle<DataToggleButtonController>("BackgroundMusicToggle", contents, toggle => toggle.dataKey = KANO.Setting.BackgroundMusic);
		Toggle<KAFacebookConnectToggleButtonController>("FacebookToggle", contents);
		Toggle<KAFullGameDataController>("FullGameDataToggle", contents);
		KATutorialReset reset = Parts.Add<KATutorialReset>("TutorialButton", contents);
		Parts.PushButton(reset.gameObject).onClick.AddListener(reset.ResetTutorial);
	}

	// A toggle button drawn by ToggleButton whose value T keeps; its button's click flips it. The
	// plain controller that ToggleButton's RequireComponent adds makes way for T.
	static void Toggle<T>(string name, Transform parent, Action<T> set = null) where T : ToggleButtonController {
		ToggleButton toggle = Parts.Add<ToggleButton>(name, parent);
		UnityEngine.Object.DestroyImmediate(toggle.GetComponent<ToggleButtonController>());
		T controller = toggle.gameObject.AddComponent<T>();
		set?.Invoke(controller);
		toggle.GetComponent<Button>().onClick.AddListener(toggle.OnClick);
	}

	static void BuildLoadingScreen() {
		KALoadingScreen loading = Parts.Add<KALoadingScreen>("LoadingScreen");
		loading.scene = Main;
		DORVEZAScreenLoader loader = Parts.Add<DORVEZAScreenLoader>("ScreenLoader");
		loader.screens.AddRange(preloaded);
		Parts.Add<KASoundManager>("SoundManager", null, manager => {
			manager.sounds = new List<KASound>();
			foreach (KASoundEvent soundEvent in Enum.GetValues(typeof(KASoundEvent))) {
				manager.sounds.Add(new KASound { name = soundEvent, sound = Resources.Load<AudioClip>("Sounds/" + soundEvent) });
			}
		});
		Parts.Add<DynamicObjects>("DynamicObjects");
		Parts.Add<KANotificationResponder>("NotificationResponder");
		Parts.Add<Screenshot>("Screenshot");
		KAShareImageSceneManager shareImage = Parts.Add<KAShareImageSceneManager>("ShareImage", null, share => {
			GameObject background = Parts.Node("Background", share.transform);
			Parts.Shown(background, Parts.GradientQuad());
			share.backgroundMeshFilter = background.GetComponent<MeshFilter>();
			share.shapes = new List<KAMatchType>();
			foreach (CHMatchType colour in new[] { CHMatchType.Yellow, CHMatchType.Red, CHMatchType.Green, CHMatchType.Blue }) {
				share.shapes.Add(Engine.Prefab(Parts.Add<KAMatchType>("SharedShape" + colour, null, shape => shape.type = colour)));
			}
		});
		// Its camera renders into the texture that the photo is read from.
		shareImage.renderCamera.targetTexture = shareImage.textureOutput;
		BuildPrefabManager();
	}

	// The game world: the camera, the platform of four pieces in CHMatchType order over its lava,
	// the ball with its five shapes, the game manager and the managers the round reaches. The one
	// platform, ball and manager are shared by every field that names them. The ball's collider
	// circle is drawn by a sprite, tagged as physics for the physics debug to hide.
	static void BuildMain() {
		Transform wrapper = Parts.Node("GameWrapper").transform;
		CHGameCamera camera = Parts.Share(Parts.Add<CHGameCamera>("Main Camera", wrapper, c => c.gameWrapper = wrapper));
		camera.tag = "MainCamera";
		camera.gameObject.AddComponent<Camera>();

		Parts.Share(Parts.Add<CHLiquid>("Lava", null, lava => Parts.Shown(lava.gameObject, Parts.GridMesh(lava.res))));
		Parts.Share(Parts.Add<CHBounceShape>("Ball", null, b => {
			b.gameObject.AddComponent<KABounceShapeInputController>();
			b.gameObject.AddComponent<CircleCollider2D>().radius = 0.5f;
			b.tag = "Physics";
			b.gameObject.AddComponent<SpriteRenderer>();
			b.gameObject.AddComponent<Rigidbody2D>();
			b.speedOrb = Parts.Node("SpeedOrb", b.transform);
			Parts.Shown(b.speedOrb, PrimitiveType.Sphere);
			b.shapes.Add(Shape<CHShapeYellow>(b, CHMatchType.Yellow));
			b.shapes.Add(Shape<CHShapeRed>(b, CHMatchType.Red));
			b.shapes.Add(Shape<CHShapeGreen>(b, CHMatchType.Green));
			b.shapes.Add(Shape<CHShapeBlue>(b, CHMatchType.Blue));
			b.shapes.Add(Shape<CHFireBall>(b, CHMatchType.Fire));
		}));

		Parts.Share(Parts.Add<CHPlatform>("Platform", null, p => {
			// The platform's controls stay off in the menu; the round's setup turns them on.
			p.gameObject.AddComponent<PlatformWheelMomentum>().enabled = false;
			Parts.Share(p.gameObject.AddComponent<KAAutoPlay>()).enabled = false;
			foreach (CHMatchType colour in new[] { CHMatchType.Yellow, CHMatchType.Red, CHMatchType.Green, CHMatchType.Blue }) {
				p.platformPieces.Add(Parts.Add<CHPlatformPiece>("Piece" + colour, p.transform, piece => {
					piece.type = colour;
					Parts.Solid(piece.gameObject);
				}));
			}
		}));
		Parts.Share(Parts.Add<CHGameBackground>("Background", null, background => {
			Parts.Shown(background.gameObject, Parts.GradientQuad());
			foreach (Color colour in new[] { KAColor.Yellow, KAColor.Red, KAColor.Green, KAColor.Blue }) {
				background.colorThemes.Add(new KAGameBackgroundColorTheme { top = colour, bottom = Color.Lerp(colour, Color.black, 0.5f), score = Color.white });
			}
			background.topColor = background.colorThemes[0].top;
			background.bottomColor = background.colorThemes[0].bottom;
		}));
		Parts.Share(Parts.Add<KACoinSpawner>("CoinSpawner", null, spawner => {
			KACoinFormation formation = Parts.Add<KACoinFormation>("Formation", spawner.transform);
			formation.coinPositions.AddRange(new[] { new Vector3(-1f, 3f, 0f), new Vector3(0f, 3.5f, 0f), new Vector3(1f, 3f, 0f) });
			spawner.formations.Add(formation);
		}));
		Parts.Share(Parts.Add<KAMaskManager>("MaskManager"));
		Parts.Share(Parts.Add<KATutorialManager>("TutorialManager"));
		Transform menuWorld = Parts.Add<KAGameObjectController>("MenuWorld", null, menu => {
			menu.activeState = KAGameState.Menu;
			menu.delay = 0f;
		}).transform;
		Transform spin = Parts.Add<KASwipePlatform>("CamSpin", menuWorld).transform;
		Parts.Add<KALoadingComplete>("LoadingComplete", null, complete => complete.camSpin = spin);
		BuildMenuWorld(menuWorld, spin);
		Parts.Buttons(Parts.Add<CHGameManager>("GameManager", null, game => {
			game.movingTargetMask = Engine.Prefab(Parts.Add<KAMovingCollectable>("MovingTargetMask"));
		}));
		KAGameMusic music = Parts.Add<KAGameMusic>("GameMusic");
		foreach (DORVEZAAudioSource track in new[] { music.mainBackgroundMusic, music.godModeMusic }) {
			AudioSource source = track.GetComponent<AudioSource>();
			source.clip = Resources.Load<AudioClip>("Music/" + track.name);
			source.loop = true;
			source.playOnAwake = false;
		}
		DebugTools.Build();
		Scenery.Build();
		Surfaces.Build();
		Interface.Game();
		Effects.Build();
		Parts.Forget();
	}

	// The menu's world in front of the camera, active in the menu only: the swiped spin, the turbo
	// switch (bottom left of the screen, about 123 174, shown while the spin is turned round) and
	// the cross-promo button (bottom right, about 517 174) answer taps through the camera's rays;
	// the message manager sends the menu's messages.
	static void BuildMenuWorld(Transform menuWorld, Transform spin) {
		Parts.Add<KATurboSwitch>("TurboSwitch", menuWorld, turbo => {
			turbo.camSpin = spin;
			turbo.tag = "TurboSwitch";
			turbo.physicsLayer = -1;
			turbo.gameObject.AddComponent<BoxCollider>();
			turbo.transform.position = new Vector3(-2f, -4f, 10f);
		});
		Parts.Add<KACrossPromoButton>("CrossPromoButton", menuWorld, promo => {
			promo.physicsLayer = -1;
			promo.gameObject.AddComponent<BoxCollider>();
			promo.transform.position = new Vector3(2f, -4f, 10f);
		});
		Parts.Add<KAMenuMessageManager>("MenuMessages", null, messages => messages.messengers.Add(Parts.Add<KAMenuMessenger>("Messenger", messages.transform)));
	}

	static T Shape<T>(CHBounceShape ball, CHMatchType type) where T : CHShape {
		return Parts.Add<T>(typeof(T).Name, ball.transform, shape => {
			shape.type = type;
			Parts.Solid(shape.gameObject);
		});
	}

	// Every effect PrefabManager pools is a prefab; the named emitters OmniEmitterManager finds
	// live under it, kept across levels with it.
	static void BuildPrefabManager() {
		PrefabManager prefabs = Parts.AddPrefabKeeper<PrefabManager>("PrefabManager");
		string[] effects = { "PerfectBounceEffect", "FireballImpactEffect", "SplashEffect", "HeartRestoreEffect", "CoinCollectEffect", "CoinBurnEffect", "CoinDespawnEffect" };
		foreach (string effect in effects) {
			Parts.Add<OmniEmitterPoint>(effect, prefabs.transform).gameObject.AddComponent<ParticleSystem>();
		}
	}

	// The coin rush, loaded beside the game: everything under one root (the spawner removes it at
	// the end), away from the game's colliders; the shape follows the tilt and collects the coins.
	static void BuildCoinRush() {
		Transform root = Parts.Node("CoinRush").transform;
		root.position = new Vector3(0f, 100f, 0f);
		Parts.Add<KARushShape>("RushShape", root, shape => {
			shape.gameObject.AddComponent<TrackTilt>();
			shape.gameObject.AddComponent<CircleCollider2D>().radius = 0.3f;
			shape.gameObject.AddComponent<Rigidbody2D>();
		});
		Parts.Add<KACoinRushSpawner>("CoinRushSpawner", root, spawner => {
			spawner.coinPrefab = Engine.Prefab(Parts.Add<KARushCoin>("RushCoin", null, coin => {
				CircleCollider2D trigger = coin.gameObject.AddComponent<CircleCollider2D>();
				trigger.radius = 0.15f;
				trigger.isTrigger = true;
			}));
			spawner.coinContainer = Parts.Node("Coins", root).transform;
		});
		Effects.BuildCoinRush(root);
	}
}
