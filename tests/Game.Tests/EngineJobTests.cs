/* Engine-facing jobs: taps raycast from the main camera onto the turbo switch and the cross-promo button, and coins collected by a 2D trigger. */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class EngineJobTests : World {
	readonly List<string> logs = new List<string>();

	public EngineJobTests() {
		ScreenScene.Forget();
		Engine.LogReceived += Log;
	}

	public override void Dispose() {
		Engine.LogReceived -= Log;
		if (DORVEZAModal.ModalDisplayed) {
			GLTUI.GetScreen<KAPurchaseTurboModal>().Hide(true);
		}
		ScreenScene.Forget();
		base.Dispose();
	}

	void Log(LogType type, string text) {
		logs.Add(text);
	}

	static Camera MainCamera() {
		Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
		camera.tag = "MainCamera";
		return camera;
	}

	/// Puts the finger down at a world point as the main camera shows it, runs a frame, then lifts it at another point.
	static void Tap(Camera camera, Vector3 down, Vector3 up) {
		Vector3 at = camera.WorldToScreenPoint(down);
		Engine.Touch(at.x, at.y);
		Engine.Frame();
		at = camera.WorldToScreenPoint(up);
		Engine.Drag(at.x, at.y);
		Engine.Release();
		Engine.Frame();
	}

	[Fact]
	public void TurboSwitchTappedWithoutTheFullGameOffersTheTurboPurchaseAndIgnoresTapsUnderTheModal() {
		int builds = 0;
		ScreenScene.Register<KAPurchaseTurboModal>(12, "PurchaseTurboModal", modal => builds++);
		Camera camera = null;
		KATurboSwitch turbo = null;
		SpriteRenderer highlight = null;
		Vector3 onSwitch = new Vector3(0f, 0f, 10f), offSwitch = new Vector3(3f, 0f, 10f);
		Engine.Build(() => {
			camera = MainCamera();
			new GameObject("sound").AddComponent<KASoundManager>();
			GameObject go = new GameObject("turbo");
			go.tag = "TurboSwitch";
			go.transform.position = onSwitch;
			turbo = go.AddComponent<KATurboSwitch>();
			turbo.physicsLayer = -1;
			turbo.switchHandle = new GameObject("handle").transform;
			highlight = turbo.switchHandle.gameObject.AddComponent<SpriteRenderer>();
			turbo.switchActiveHighlight = highlight;
			turbo.camSpin = new GameObject("spin").transform;
			turbo.camSpin.localRotation = Quaternion.Euler(0f, 180f, 0f);
		});
		Engine.Frame();

		Tap(camera, onSwitch, offSwitch);
		Engine.RunFrames(5);
		Assert.Equal(0, builds);
		Assert.False(DORVEZAModal.ModalDisplayed);

		Tap(camera, onSwitch, onSwitch);
		Engine.RunFrames(5);
		KAPurchaseTurboModal purchase = GLTUI.GetScreen<KAPurchaseTurboModal>();
		Assert.True(purchase.IsVisible && DORVEZAModal.ModalDisplayed);
		Assert.False(KATurboManager.TurboMode);
		Assert.Equal(55f, turbo.switchHandle.localRotation.eulerAngles.x, 2);

		Engine.RunFrames(30);
		Assert.False(highlight.enabled);
		Vector3 at = camera.WorldToScreenPoint(onSwitch);
		Engine.Touch(at.x, at.y);
		Engine.Frame();
		Assert.False(highlight.enabled);
	}

	[Fact]
	public void CrossPromoButtonOpensItsPageOnATapThatEndsOnItAndNotThroughTheTurboSwitch() {
		Camera camera = null;
		KACrossPromoButton promo = null;
		Vector3 onPromo = new Vector3(0f, 0f, 10f), onTurbo = new Vector3(-3f, 0f, 10f), offBoth = new Vector3(3f, 0f, 10f);
		Engine.Build(() => {
			camera = MainCamera();
			promo = new GameObject("promo").AddComponent<KACrossPromoButton>();
			promo.transform.position = onPromo;
			promo.physicsLayer = -1;
			promo.m_IconTransform = new GameObject("icon").transform;
			GameObject turbo = new GameObject("turbo", typeof(BoxCollider));
			turbo.tag = "TurboSwitch";
			turbo.transform.position = onTurbo;
		});
		Engine.Frame();
		Func<int> opened = () => logs.FindAll(line => line.Contains("OpenURL")).Count;

		Vector3 at = camera.WorldToScreenPoint(onPromo);
		Engine.Touch(at.x, at.y);
		Engine.Frame();
		Assert.Equal(Vector3.one * 0.9f, promo.m_IconTransform.localScale);
		at = camera.WorldToScreenPoint(offBoth);
		Engine.Drag(at.x, at.y);
		Engine.Release();
		Engine.Frame();
		Assert.Equal(Vector3.one, promo.m_IconTransform.localScale);
		Assert.Equal(0, opened());

		Tap(camera, onTurbo, onTurbo);
		Assert.Equal(Vector3.one, promo.m_IconTransform.localScale);
		Assert.Equal(0, opened());

		Tap(camera, onPromo, onPromo);
		Assert.Equal(1, opened());
		Assert.Contains("Application.OpenURL: http://www.example.com", logs);
	}

	static void Raise(string gameEvent) {
		Delegate handlers = (Delegate)typeof(CHGameManager).GetField(gameEvent, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		handlers.DynamicInvoke();
	}

	[Fact]
	public void CoinTouchedByTheBallIsCollectedBackIntoThePoolAndTheSpawnerOrdersANewFormation() {
		KACoinSpawner spawner = null;
		GameObject ball = null;
		Vector3 spot = new Vector3(0f, 8f, 0f);
		Engine.Build(() => {
			MainCamera().transform.position = new Vector3(0f, 5f, -20f);
			KACoin prefab = new GameObject("coin").AddComponent<KACoin>();
			CircleCollider2D trigger = prefab.gameObject.AddComponent<CircleCollider2D>();
			trigger.isTrigger = true;
			trigger.radius = 0.5f;
			Engine.Prefab(prefab);
			KACoinFormation formation = new GameObject("formation").AddComponent<KACoinFormation>();
			formation.difficulty = -1;
			formation.coinPositions.Add(spot);
			spawner = new GameObject("spawner").AddComponent<KACoinSpawner>();
			spawner.coinPrefab = prefab;
			spawner.formations.Add(formation);
			ball = new GameObject("ball");
			ball.AddComponent<CircleCollider2D>().radius = 0.5f;
			ball.AddComponent<Rigidbody2D>();
			ball.transform.position = new Vector3(0f, -5f, 0f);
		});
		try {
			Engine.Frame();
			Raise("OnTutorialComplete");
			Engine.RunFrames(60);
			KACoin coin = UnityEngine.Object.FindObjectOfType<KACoin>();
			Assert.Equal((Vector2)spot, (Vector2)coin.transform.position);

			Raise("OnShapeBounced");
			Engine.RunFrames(2);
			Assert.True(coin.gameObject.activeSelf);

			// A trigger without a Rigidbody2D (a mask) over the coin makes no contact with it.
			CircleCollider2D mask = new GameObject("mask").AddComponent<CircleCollider2D>();
			mask.isTrigger = true;
			mask.transform.position = spot;
			Engine.RunFrames(2);
			Assert.True(coin.gameObject.activeSelf);
			UnityEngine.Object.DestroyImmediate(mask.gameObject);

			ball.transform.position = spot;
			Engine.RunFrames(2);
			Assert.False(coin.gameObject.activeSelf);
			Assert.Null(UnityEngine.Object.FindObjectOfType<KACoin>());
			Assert.Contains(logs, line => line.Contains("CoinCollectEffect"));

			ball.transform.position = new Vector3(0f, -5f, 0f);
			Raise("OnShapeBounced");
			Engine.RunFrames(2);
			KACoin next = UnityEngine.Object.FindObjectOfType<KACoin>();
			Assert.Equal((Vector2)spot, (Vector2)next.transform.position);
		} finally {
			UnityEngine.Object.DestroyImmediate(spawner.gameObject);
		}
	}
}
