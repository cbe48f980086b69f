/* Screens and modals: loading a screen's scene through GLTUI, modals blocking the other screens, FetchScreen and transitions. */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// Test helper: a screen scene as the start builds one (a root holding the screen, its canvas child answering events).
static class ScreenScene {
	/// <summary>
	/// Each load of the registered scene builds a fresh root named after the scene, holding the
	/// screen T and a child "canvas" with a Canvas and GraphicRaycaster; tests count calls to wire
	/// to see how often the scene was really built.
	/// </summary>
	public static void Register<T>(int index, string name, Action<T> wire = null) where T : DORVEZAScreen {
		Engine.RegisterScene(index, name, () => {
			T screen = new GameObject(name).AddComponent<T>();
			GameObject canvas = new GameObject("canvas");
			// Passing false to SetParent keeps the child's local position instead of its world
			// position.
			canvas.transform.SetParent(screen.transform, false);
			screen.canvas = canvas.AddComponent<Canvas>();
			canvas.AddComponent<GraphicRaycaster>();
			screen.keepAliveAcrossScenes = true;
			// wire runs last, so a callback can use screen.canvas, as RegisterErrorModal does when
			// it parents its label.
			if (wire != null) {
				wire(screen);
			}
		});
	}

	/// GLTUI's lists are static: each test starts and ends with none loaded.
	public static void Forget() {
		GLTUI.SetClearScreensOnSceneChange(true);
		GLTUI.ClearScreens();
	}

	public static void RegisterErrorModal(int index) {
		// KAErrorModal.Present writes its text into errorLabel, so the modal gets a Text under its
		// canvas.
		Register<KAErrorModal>(index, "ErrorModal", modal => {
			modal.errorLabel = new GameObject("label").AddComponent<Text>();
			modal.errorLabel.transform.SetParent(modal.canvas.transform, false);
		});
	}
}

public class ScreenTests : World {
	/// <summary>
	/// Counts OnLoad calls and records the order of the four transition callbacks for the tests to
	/// compare.
	/// </summary>
	public class Backdrop : DORVEZAScreen {
		public int loads;
		public List<string> transitions = new List<string>();
		public override void OnLoad() { loads++; }
		public override void OnShowTransitionStart() { transitions.Add("show start"); }
		public override void OnShowTransitionComplete() { transitions.Add("show complete"); }
		public override void OnHideTransitionStart() { transitions.Add("hide start"); }
		public override void OnHideTransitionComplete() { transitions.Add("hide complete"); }
	}

	public ScreenTests() {
		ScreenScene.Forget();
	}

	/// <summary>
	/// Screen lists are cleared before the engine reset, as the constructor also does, so no test
	/// sees another's screens.
	/// </summary>
	public override void Dispose() {
		ScreenScene.Forget();
		base.Dispose();
	}

	[Fact]
	public void PresentedModalLoadsOnceShowsAndBlocksTheOtherScreensUntilHidden() {
		ScreenScene.Register<Backdrop>(10, "Backdrop");
		int builds = 0;
		// builds counts real builds of the modal's scene; it stays 1 across both presents below.
		ScreenScene.Register<KAErrorModal>(11, "ErrorModal", modal => {
			builds++;
			modal.errorLabel = new GameObject("label").AddComponent<Text>();
		});
		Backdrop backdrop = null;
		GLTUI.LoadScreen<Backdrop>("Backdrop", screen => backdrop = (Backdrop)screen);
		Engine.RunFrames(5);
		backdrop.Show(true);
		Assert.Equal(1, backdrop.loads);
		// The backdrop's raycaster is on until the modal shows, so the later false comes from the
		// modal blocking it.
		Assert.True(backdrop.GraphicsRaycaster.enabled);

		KAErrorModal.Present("No connection");
		Engine.RunFrames(5);
		KAErrorModal modal = GLTUI.GetScreen<KAErrorModal>();
		Assert.True(modal.IsLoaded && modal.IsVisible && modal.GraphicsRaycaster.enabled);
		Assert.Equal("No connection", modal.errorLabel.text);
		Assert.True(DORVEZAModal.ModalDisplayed);
		Assert.False(backdrop.GraphicsRaycaster.enabled);

		// Closing the modal drops ModalDisplayed and turns the backdrop's raycaster back on.
		modal.OnCloseClicked();
		Assert.False(modal.IsVisible);
		Assert.False(DORVEZAModal.ModalDisplayed);
		Assert.True(backdrop.GraphicsRaycaster.enabled);

		// The second Present reuses the hidden modal: no new build, only its label text is
		// replaced.
		KAErrorModal.Present("Try later");
		Engine.RunFrames(5);
		Assert.Equal(1, builds);
		Assert.True(modal.IsVisible && DORVEZAModal.ModalDisplayed);
		Assert.Equal("Try later", modal.errorLabel.text);
		modal.OnCloseClicked();
		Assert.False(DORVEZAModal.ModalDisplayed);
	}

	[Fact]
	public void FetchScreenCallsBackOnceTheScreenLoadsAndReloadsAScreenGoneWithItsScene() {
		int builds = 0;
		ScreenScene.Register<Backdrop>(10, "Backdrop", screen => builds++);
		List<DORVEZAScreen> fetched = new List<DORVEZAScreen>();
		// Nothing is loaded yet, so this fetch waits; after the scene loads it is the first of the
		// three entries.
		GLTUI.FetchScreen<Backdrop>(screen => fetched.Add(screen));
		Assert.Empty(fetched);

		// Both loader fetches share one scene load: builds stays 1 and all three callbacks get the
		// same instance.
		DORVEZAScreenLoader.FetchScreen<Backdrop>("Backdrop", screen => fetched.Add(screen));
		DORVEZAScreenLoader.FetchScreen<Backdrop>("Backdrop", screen => fetched.Add(screen));
		Engine.RunFrames(5);
		Backdrop first = GLTUI.GetScreen<Backdrop>();
		Assert.Equal(new DORVEZAScreen[] { first, first, first }, fetched);
		Assert.Equal(1, builds);
		Assert.Equal(1, first.loads);

		// One frame lets the unload finish, so the next fetch builds the scene again: builds
		// becomes 2 and fetched[3] is a new loaded instance.
		first.Unload();
		Engine.Frame();
		DORVEZAScreenLoader.FetchScreen<Backdrop>("Backdrop", screen => fetched.Add(screen));
		Engine.RunFrames(5);
		Assert.Equal(2, builds);
		Assert.Equal(4, fetched.Count);
		Assert.NotSame(first, fetched[3]);
		Assert.True(fetched[3].IsLoaded);
	}

	[Fact]
	public void TransitionSlidesTheContainerReportsStartAndCompleteAndHandsTheMainCameraBack() {
		// The opaque screen turns this camera off once fully shown and back on when it starts to
		// hide.
		Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
		camera.tag = "MainCamera";
		ScreenScene.Register<Backdrop>(10, "Backdrop", screen => {
			screen.opacity = DORVEZA.Opacity.Opaque;
			screen.container = new GameObject("container", typeof(RectTransform)).AddComponent<Image>();
			screen.container.transform.SetParent(screen.canvas.transform, false);
			screen.container.rectTransform.sizeDelta = new Vector2(640f, 1136f);
			// With a 0.5 second duration, 15 frames fall inside the slide and 31 frames pass its
			// end.
			screen.gameObject.AddComponent<DORVEZAScreenTransition>().duration = 0.5f;
		});
		Backdrop backdrop = null;
		GLTUI.LoadScreen<Backdrop>("Backdrop", screen => backdrop = (Backdrop)screen);
		Engine.RunFrames(5);
		RectTransform container = backdrop.container.rectTransform;

		backdrop.Show();
		Assert.Equal(new[] { "show start" }, backdrop.transitions);
		// The slide starts one container height (1136) up and ends at 0.
		Assert.Equal(1136f, container.anchoredPosition.y, 2);
		Engine.RunFrames(15);
		Assert.InRange(container.anchoredPosition.y, 1f, 1135f);
		Assert.True(camera.enabled);
		Engine.RunFrames(16);
		Assert.Equal(new[] { "show start", "show complete" }, backdrop.transitions);
		Assert.Equal(0f, container.anchoredPosition.y, 2);
		Assert.False(camera.enabled);

		// Hide gives the camera back at once, but the screen stays visible until the slide ends.
		backdrop.Hide();
		Assert.True(camera.enabled);
		Assert.True(backdrop.IsVisible);
		Engine.RunFrames(31);
		Assert.Equal(new[] { "show start", "show complete", "hide start", "hide complete" }, backdrop.transitions);
		Assert.Equal(1136f, container.anchoredPosition.y, 2);
		Assert.False(backdrop.IsVisible || backdrop.canvas.enabled);

		// Shown twice without the transition, it still hands the main camera back when hidden.
		backdrop.Show(true);
		// A second Show(true) must not count twice: one Hide(true) still turns the camera back on.
		backdrop.Show(true);
		Assert.False(camera.enabled);
		backdrop.Hide(true);
		Assert.True(camera.enabled);
	}

	[Fact]
	public void SegueLoadsItsSceneWithOneInstanceAndACameraDrawingTheSegueLayer() {
		int builds = 0;
		Engine.RegisterScene(10, "Next", () => builds++);
		// The segue camera draws only the Segue layer (mask 1 << layer), holds one SegueInstance,
		// and the target scene is built once two frames later.
		DORVEZA.Segue.Create(10);
		Camera camera = GameObject.Find("_SegueCamera").GetComponent<Camera>();
		Assert.Equal(1 << LayerMask.NameToLayer("Segue"), camera.cullingMask);
		Assert.Single(camera.GetComponentsInChildren<DORVEZA.SegueInstance>());
		Engine.RunFrames(2);
		Assert.Equal(1, builds);
	}
}
