/* Helpers the game rests on: DORVEZATimer driving a game class. */
using UnityEngine;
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
}
