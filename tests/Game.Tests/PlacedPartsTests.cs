/* The parts the start places where the editor would have, through the boot to the menu: the lava paint pool, the colour grids and meshes, the premium parts in their locked form, the labels and images that follow saved data and language, and the platform pieces' helpers. */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlacedPartsTests : World {
	readonly List<string> faults = new List<string>();

	public PlacedPartsTests() {
		Engine.LogReceived += Listen;
	}

	public override void Dispose() {
		Engine.LogReceived -= Listen;
		base.Dispose();
	}

	void Listen(LogType type, string text) {
		if (type == LogType.Exception || type == LogType.Error) {
			faults.Add(text);
		}
	}

	static T Find<T>(string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}

	[Fact]
	public void LavaPoolShowsAnImpactOnItsTextureAtTheNextFrameAndBoilsWithNoBrushes() {
		Boot();
		CHLava lava = Find<CHLava>("LavaPool");
		CHPaintPool pool = lava.GetComponent<CHPaintPool>();
		Texture2D texture = (Texture2D)pool.GetComponent<Renderer>().material.mainTexture;

		// An impact from above the pool's middle stamps its square there; a row shift moves it one row at most.
		Assert.NotEqual(Color.white, texture.GetPixel(32, 32));
		pool.Impact(lava.transform.position + Vector3.up * 5f);
		Engine.Frame();
		Assert.Equal(Color.white, texture.GetPixel(32, 32));

		// With no boil brushes the boil still splashes and paints nothing.
		lava.boilBrushes = new DORVEZABrushSet();
		lava.boilBrushes.Setup();
		lava.StartBoil();
		Engine.RunFrames(30);
		lava.StopBoil();
		Assert.Empty(faults);
	}

	[Fact]
	public void GridsFillUnderTheirBrushAndTheLavaMeshesColourEachTriangleAsOne() {
		Boot();
		foreach (string grid in new[] { "TriGrid32", "TriGridSpriteRenderer" }) {
			Mesh mesh = GameObject.Find(grid).GetComponent<MeshFilter>().sharedMesh;
			Assert.NotEmpty(mesh.triangles);
			Assert.Contains(KAColor.Red, mesh.colors);
			Assert.DoesNotContain(Color.clear, mesh.colors);
		}
		Mesh tangentGrid = GameObject.Find("TriGridTangentColor").GetComponent<MeshFilter>().sharedMesh;
		Assert.Contains((Vector4)KAColor.Red, tangentGrid.tangents);

		Mesh colorMesh = GameObject.Find("LavaColorMesh").GetComponent<MeshFilter>().sharedMesh;
		Color[] colors = colorMesh.colors;
		Assert.Equal(colorMesh.vertexCount, colors.Length);
		for (int i = 0; i < colors.Length; i += 3) {
			Assert.Equal(colors[i], colors[i + 1]);
			Assert.Equal(colors[i], colors[i + 2]);
		}
		Engine.RunFrames(10);
		Assert.NotEqual(colors, colorMesh.colors);
		Assert.NotEmpty(GameObject.Find("LavaColor32Mesh").GetComponent<MeshFilter>().sharedMesh.colors32);
		Assert.NotEmpty(GameObject.Find("LavaColorTangentMesh").GetComponent<MeshFilter>().sharedMesh.tangents);
		Assert.Empty(faults);
	}

	[Fact]
	public void PremiumPartsShowTheirLockedFormAndOfferTheFullGame() {
		Boot();
		KAMainMenuScreen menu = GLTUI.GetScreen<KAMainMenuScreen>();
		Assert.False(menu.playButton.fullGameContainer.activeSelf);
		Image banner = Find<Image>("AdBanner");
		Assert.Equal(0.3f, banner.color.a, 3);
		Assert.Null(banner.sprite);

		// A switch that only the full game may change offers the purchase and keeps its value.
		Program.Click("SettingsButton");
		Engine.RunFrames(60);
		KAFullGameDataController toggle = Find<KAFullGameDataController>("FullGameDataToggle");
		bool wasOn = toggle.IsOn;
		Program.Click("FullGameDataToggle");
		Engine.RunFrames(60);
		Assert.True(GLTUI.IsScreenVisible<KAOutOfLivesModal>());
		Assert.Equal(wasOn, toggle.IsOn);
		Assert.True(GLTUI.GetScreen<KAOutOfLivesModal>().unlimitedButton.gameObject.activeSelf);
		Program.Click("OutOfLivesModal/contents/CloseButton");
		Engine.RunFrames(60);

		// The turbo purchase cycles its premium features, one on screen at a time.
		KAPurchaseTurboModal.Present();
		Engine.RunFrames(90);
		KAPremiumFeatureUI[] features = Find<KAPremiumFeaturesDisplay>("PremiumFeatures").features;
		Assert.True(features[0].text.enabled);
		Assert.False(features[1].text.enabled);
		Assert.Equal(features[0].textnOnScreen.localPosition, features[0].text.transform.localPosition);
		Engine.RunFrames(180);
		Assert.False(features[0].text.enabled);
		Assert.True(features[1].text.enabled);
		Assert.False(KASettings.FullGame);
		Assert.Empty(faults);
	}

	[Fact]
	public void LabelsShowTheSavedHighScoreAndScreensTheirLanguagesImages() {
		KAStats.HighScore = 42;
		Boot();
		KAEndScreenOverlay end = GLTUI.GetScreen<KAEndScreenOverlay>();
		end.Show(true);
		Engine.RunFrames(10);
		Assert.Equal("42", end.topScoreObject.GetComponentInChildren<Text>().text);
		KAPauseScreen pause = GLTUI.GetScreen<KAPauseScreen>();
		pause.Show();
		Engine.RunFrames(10);
		Image title = pause.GetComponentInChildren<DORVEZALocalizedImage>(true).GetComponent<Image>();
		Assert.Equal("Images/PauseTitle_EN", title.sprite.name);
		Assert.Empty(faults);
	}

	[Fact]
	public void PlatformPieceHelpersMakeTheirPiecesFallAndRise() {
		Boot();
		KAPlatformPieceHelper helper = Find<KAPlatformPieceHelper>("PieceRed");
		helper.TriggerFallAndRiseBug();
		Engine.RunFrames(60);
		Assert.False(helper.PlatformPiece.IsRaised);
		Engine.RunFrames(240);
		Assert.True(helper.PlatformPiece.IsRaised);

		// A green piece is shown in green and falls with the green animator; raised again, it rises back into view.
		CHPlatformPiece green = Find<CHPlatformPiece>("PieceGreen");
		Assert.Equal(KAColor.Green, CHGameManager.GetColor(green.type));
		green.SetRaised(false);
		Assert.Contains(Object.FindObjectsOfType<KAPlatformPieceAnimator>(), animator => animator.name.StartsWith("PieceAnimator_Green"));
		Engine.RunFrames(90);
		Assert.False(green.renderer.enabled);
		green.SetRaised(true);
		Engine.RunFrames(90);
		Assert.True(green.IsRaised && green.renderer.enabled);
		Assert.Empty(faults);
	}
}
