/* Engine-facing jobs: a script writing the vertex colours of the mesh it owns. */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MeshTests : World {
	/// <summary>
	/// Passes only fully opaque colours whose red is at least 190/255 and whose blue is at most
	/// 20/255; every colour the component writes is held to this band, both before a fade and after
	/// one has run out.
	/// </summary>
	static bool InPalette(Color c) {
		return c.r >= 190f / 255f && c.b <= 20f / 255f && c.a == 1f;
	}

	[Fact]
	public void ColorMeshPaintsItsOwnMeshFromThePaletteAndFadesFromAColour() {
		Mesh asset = new Mesh();
		asset.vertices = new[] { Vector3.zero, Vector3.right, Vector3.forward, Vector3.one, Vector3.left, Vector3.back };
		ColorMesh lava = null;
		Engine.Build(() => {
			lava = new GameObject("lava").AddComponent<ColorMesh>();
			lava.colorPallet = new List<Color>();
			lava.GetComponent<MeshFilter>().sharedMesh = asset;
		});
		Engine.Frame();
		Mesh owned = lava.GetComponent<MeshFilter>().sharedMesh;
		Color[] first = owned.colors;
		// The component must swap a mesh of its own into the filter, so the shared asset keeps no
		// colours while the owned copy gets one per vertex.
		Assert.NotSame(asset, owned);
		Assert.Empty(asset.colors);
		Assert.Equal(6, first.Length);
		Assert.All(first, c => Assert.True(InPalette(c)));
		// The first three vertices share a colour, and so do the fourth and sixth.
		Assert.True(first[0] == first[1] && first[1] == first[2] && first[3] == first[5]);

		// A fade from black over one second: five frames in, every red is still below 0.2, and
		// seventy frames later all colours are back in the band but are no longer the first ones.
		lava.SetFade(Color.black, 1f);
		Engine.RunFrames(5);
		Assert.All(owned.colors, c => Assert.True(c.r < 0.2f && c.a == 1f));
		Engine.RunFrames(70);
		Assert.All(owned.colors, c => Assert.True(InPalette(c)));
		Assert.NotEqual(first, owned.colors);
	}
}
