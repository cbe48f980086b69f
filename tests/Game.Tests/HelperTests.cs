/* Helpers the game rests on: DORVEZATimer driving a game class, the round and turbo events reaching their subscribers. */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HelperTests : World {
	[Fact]
	public void TimerMovesTheBannerOverGameTimeAndReuseRestartsTheMove() {
		KABannerRenderer banner = new GameObject("banner").AddComponent<KABannerRenderer>();
		Time.timeScale = 0.5f;
		banner.MoveToAndDestroy(10f);
		Engine.RunFrames(58);
		Assert.InRange(banner.transform.localPosition.y, 9f, 9.99f);

		banner.MoveTo(-5f);
		Engine.RunFrames(30);
		Assert.InRange(banner.transform.localPosition.y, -4.99f, 9f);
		Engine.RunFrames(32);
		Assert.False(banner == null);
		Assert.Equal(-5f, banner.transform.localPosition.y, 4);
	}

	[Fact]
	public void RoundAndTurboEventsReachTheGameSubscribersInOrder() {
		ScreenScene.Forget();
		ScreenScene.Register<KAPauseScreen>(10, KANO.Screen.Pause, screen => screen.tipLabel = new GameObject("tip").AddComponent<Text>());
		KAPauseScreen pause = null;
		List<string> heard = new List<string>();
		DORVEZAGameEventManager.GameEvent before = () => heard.Add("before, shown " + pause.IsVisible);
		DORVEZAGameEventManager.GameEvent after = () => heard.Add("after, shown " + pause.IsVisible);
		BSPauseButton button = new GameObject("pause button").AddComponent<BSPauseButton>();
		KATurboImageSequenceTrigger turbo = null;
		Engine.Build(() => {
			turbo = new GameObject("turbo").AddComponent<KATurboImageSequenceTrigger>();
			turbo.imageSequence.hideWhenInactive = true;
			turbo.imageSequence.sprites.Add(Resources.Load<Sprite>("frame"));
		});
		DORVEZAGameEventManager.GamePaused += before;
		try {
			GLTUI.LoadScreen<KAPauseScreen>(KANO.Screen.Pause, screen => pause = (KAPauseScreen)screen);
			Engine.RunFrames(5);
			DORVEZAGameEventManager.GamePaused += after;

			Engine.PressKey(KeyCode.Space);
			Engine.Frame();
			Assert.Equal(new[] { "before, shown False", "after, shown True" }, heard);
			Assert.False(string.IsNullOrEmpty(pause.tipLabel.text));
			Engine.PressKey(KeyCode.Space);
			Engine.Frame();
			Assert.False(pause.IsVisible);

			KATurboManager.TriggerTurboModeActivated();
			Assert.True(KATurboManager.TurboMode && turbo.imageSequence.Image.enabled);
			Engine.RunFrames(5);
			KATurboManager.TriggerTurboModeDeactivated();
			Assert.False(KATurboManager.TurboMode || turbo.imageSequence.Image.enabled);
		} finally {
			DORVEZAGameEventManager.GamePaused -= before;
			DORVEZAGameEventManager.GamePaused -= after;
			Object.DestroyImmediate(turbo.gameObject);
			if (pause != null) {
				Object.DestroyImmediate(pause.gameObject);
			}
			ScreenScene.Forget();
		}
	}
}
