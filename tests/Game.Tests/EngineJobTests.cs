/* Engine-facing jobs: taps raycast from the main camera onto the turbo switch and the cross-promo button. */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EngineJobTests : World {
	/// <summary>
	/// This holds every log line of any type received during the test; the cross-promo test
	/// searches it for OpenURL.
	/// </summary>
	readonly List<string> logs = new List<string>();

	/// <summary>
	/// Each test starts with no registered screens and with the log listener attached, and Dispose
	/// undoes both.
	/// </summary>
	public EngineJobTests() {
		ScreenScene.Forget();
		Engine.LogReceived += Log;
	}

	public override void Dispose() {
		Engine.LogReceived -= Log;
		// A purchase modal left open by the turbo test is hidden before the screens are forgotten.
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
		// The camera is tagged MainCamera so the tapped components can find it as the main camera.
		Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
		camera.tag = "MainCamera";
		return camera;
	}

	/// Puts the finger down at a world point as the main camera shows it, runs a frame, then lifts it at another point.
	static void Tap(Camera camera, Vector3 down, Vector3 up) {
		// Touch and Drag take screen coordinates, so the world points are projected through the
		// camera.
		Vector3 at = camera.WorldToScreenPoint(down);
		Engine.Touch(at.x, at.y);
		// The frame between press and release lets components see the press before the finger
		// lifts.
		Engine.Frame();
		at = camera.WorldToScreenPoint(up);
		Engine.Drag(at.x, at.y);
		Engine.Release();
		Engine.Frame();
	}

	[Fact]
	public void TurboSwitchTappedWithoutTheFullGameOffersTheTurboPurchaseAndIgnoresTapsUnderTheModal() {
		int builds = 0;
		// The builder only counts builds, so the test can tell whether the purchase modal was ever
		// created.
		ScreenScene.Register<KAPurchaseTurboModal>(12, "PurchaseTurboModal", modal => builds++);
		Camera camera = null;
		KATurboSwitch turbo = null;
		SpriteRenderer highlight = null;
		// Both points are 10 units in front of the camera; offSwitch lies 3 units to the side,
		// where no hit on the switch is expected.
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

		// A tap that starts on the switch and ends off it is expected to build no modal and show
		// none.
		Tap(camera, onSwitch, offSwitch);
		Engine.RunFrames(5);
		Assert.Equal(0, builds);
		Assert.False(DORVEZAModal.ModalDisplayed);

		// Without the full game, a tap that starts and ends on the switch shows the purchase
		// modal, leaves turbo off and turns the handle to 55 degrees.
		Tap(camera, onSwitch, onSwitch);
		Engine.RunFrames(5);
		KAPurchaseTurboModal purchase = GLTUI.GetScreen<KAPurchaseTurboModal>();
		Assert.True(purchase.IsVisible && DORVEZAModal.ModalDisplayed);
		Assert.False(KATurboManager.TurboMode);
		Assert.Equal(55f, turbo.switchHandle.localRotation.eulerAngles.x, 2);

		Engine.RunFrames(30);
		Assert.False(highlight.enabled);
		// With the modal up, a fresh touch on the switch is expected to leave the highlight off.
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
		// This counts the log lines mentioning OpenURL, which the test reads as the page having
		// been opened.
		Func<int> opened = () => logs.FindAll(line => line.Contains("OpenURL")).Count;

		Vector3 at = camera.WorldToScreenPoint(onPromo);
		Engine.Touch(at.x, at.y);
		Engine.Frame();
		// Pressing on the button scales its icon to 0.9; releasing off both objects restores a
		// scale of 1 and opens nothing.
		Assert.Equal(Vector3.one * 0.9f, promo.m_IconTransform.localScale);
		at = camera.WorldToScreenPoint(offBoth);
		Engine.Drag(at.x, at.y);
		Engine.Release();
		Engine.Frame();
		Assert.Equal(Vector3.one, promo.m_IconTransform.localScale);
		Assert.Equal(0, opened());

		// The turbo object has a collider and the tag but no KATurboSwitch, and a tap on it is
		// expected to leave the promo untouched.
		Tap(camera, onTurbo, onTurbo);
		Assert.Equal(Vector3.one, promo.m_IconTransform.localScale);
		Assert.Equal(0, opened());

		// Pressing and releasing on the button opens its page exactly once.
		Tap(camera, onPromo, onPromo);
		Assert.Equal(1, opened());
		Assert.Contains("Application.OpenURL: http://www.example.com", logs);
	}
}
