/* Engine-facing jobs on painted and rippling surfaces: CHPaintPool's scrolling image and brush strokes, CHLava boiling, BSLiquid and CHLiquid ripples, TriGrid colours. */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PaintTests : World {
	/// <summary>
	/// Writes one colour into every pixel through SetPixels; the pixel count is width × height.
	/// </summary>
	static Texture2D Solid(int width, int height, Color color) {
		Texture2D texture = new Texture2D(width, height);
		Color[] pixels = new Color[width * height];
		for (int i = 0; i < pixels.Length; i++) {
			pixels[i] = color;
		}
		texture.SetPixels(pixels);
		return texture;
	}

	/// <summary>
	/// Reads the pool's private imageData through reflection; the name must match that field, or
	/// GetField returns null and GetValue throws.
	/// </summary>
	static DORVEZAImageData Image(CHPaintPool pool) {
		return (DORVEZAImageData)typeof(CHPaintPool).GetField("imageData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pool);
	}

	/// <summary>
	/// Assumes a 64 × 64 image and reads it by flat index, so pixel i is column i % 64 of row i /
	/// 64.
	/// </summary>
	static Color[] Pixels(DORVEZAImageData image) {
		Color[] pixels = new Color[64 * 64];
		for (int i = 0; i < pixels.Length; i++) {
			pixels[i] = image.GetPixel(i);
		}
		return pixels;
	}

	/// A flat square mesh of side × side vertices over -0.5..0.5 on XZ, vertex i at column i % side, row i / side.
	static Mesh Grid(int side) {
		Vector3[] vertices = new Vector3[side * side];
		for (int i = 0; i < vertices.Length; i++) {
			// Side must be at least 2, since side - 1 is the divisor; with side 3, vertex 4 lands
			// at (0, 0, 0) and vertex 8 at (0.5, 0, 0.5).
			vertices[i] = new Vector3((i % side) / (float)(side - 1) - 0.5f, 0f, (i / side) / (float)(side - 1) - 0.5f);
		}
		return new Mesh { vertices = vertices };
	}

	/// <summary>
	/// Gives the pool a white brush, impact and large impact texture.
	/// </summary>
	static void Textures(CHPaintPool pool) {
		pool.brushTexture = Solid(8, 8, Color.white);
		pool.impactTexture = Solid(4, 4, Color.white);
		pool.impactLargeTexture = Solid(8, 8, Color.white);
	}

	[Fact]
	public void PaintPoolScrollsOneRowPerIntervalAndABrushPaintsOnlyTheCellsUnderIt() {
		CHPaintPool pool = null;
		Engine.Build(() => {
			GameObject go = new GameObject("pool", typeof(MeshFilter));
			pool = go.AddComponent<CHPaintPool>();
			Textures(pool);
		});
		Engine.Frame();
		DORVEZAImageData image = Image(pool);
		Texture2D texture = (Texture2D)pool.GetComponent<Renderer>().material.mainTexture;
		Color[] before = Pixels(image);
		// After the first frame the material's texture already holds the same pixels as the pool's
		// image.
		Assert.Equal(before, texture.GetPixels());

		Engine.RunFrames(20);
		// Twenty frames are too few for a scroll, so the image is unchanged.
		Assert.Equal(before, Pixels(image));
		Engine.RunFrames(15);
		Color[] shifted = Pixels(image);
		// After 35 frames, each pixel holds the one a full row of 64 below it held, so row r now
		// shows old row r - 1; the new row 0 is left unchecked.
		for (int i = 64; i < shifted.Length; i++) {
			Assert.Equal(before[i - 64], shifted[i]);
		}
		Assert.Equal(shifted, texture.GetPixels());

		Color paint = new Color(0f, 0f, 1f, 1f);
		// A 4 × 4 brush at (10, 20) covers x 8..11 and y 18..21, two before the point and one
		// after; at (63, 0) it is clipped to x 61..63 and y 0..1 with no wrap.
		pool.Brush(new DORVEZAColorBrush(Solid(4, 4, paint)), 10, 20);
		pool.Brush(new DORVEZAColorBrush(Solid(4, 4, paint)), 63, 0);
		Color[] painted = Pixels(image);
		for (int i = 0; i < painted.Length; i++) {
			int x = i % 64, y = i / 64;
			bool under = (x >= 8 && x <= 11 && y >= 18 && y <= 21) || (x >= 61 && y <= 1);
			Assert.Equal(under ? paint : shifted[i], painted[i]);
		}
		// Brushing writes only the image; the texture shows the strokes after the next frame.
		Engine.Frame();
		Assert.Equal(painted, texture.GetPixels());
	}

	[Fact]
	public void LavaBoilPaintsABrushIntoThePoolAndSplashesTheLiquidAtTheSameCell() {
		Color paint = new Color(0f, 0f, 1f, 1f);
		CHLava lava = null;
		Engine.Build(() => {
			GameObject go = new GameObject("lava", typeof(MeshFilter));
			go.GetComponent<MeshFilter>().sharedMesh = Grid(32);
			lava = go.AddComponent<CHLava>();
			go.GetComponent<BSLiquid>().res = 32;
			Textures(go.GetComponent<CHPaintPool>());
			lava.boilBrushes = new DORVEZABrushSet { textures = { Solid(2, 2, paint) } };
		});
		Engine.Frame();
		// Seeding 7, drawing x, y and power, then seeding 7 again lets the test predict the boil,
		// provided StartBoil draws in that same order; the finally reseeds from the clock so later
		// tests get no fixed sequence.
		Random.InitState(7);
		int boilX = Random.Range(0, 31), boilY = Random.Range(0, 31);
		float power = Random.Range(0.1f, 0.4f);
		Random.InitState(7);
		try {
			lava.StartBoil();
		} finally {
			Random.InitState(System.Environment.TickCount);
		}

		DORVEZAImageData image = Image(lava.GetComponent<CHPaintPool>());
		// Liquid cell (boilX, boilY) on the 32 grid maps to pool pixels 2x - 1..2x and 2y - 1..2y;
		// boilX 5, for example, paints x 9 and 10.
		for (int x = 2 * boilX - 1; x <= 2 * boilX; x++) {
			for (int y = 2 * boilY - 1; y <= 2 * boilY; y++) {
				Assert.Equal(paint, image.GetPixel(x, y));
			}
		}
		Engine.Frame();
		Vector3[] vertices = lava.GetComponent<MeshFilter>().sharedMesh.vertices;
		// The boiled vertex rises by the drawn power, the next row by 0.8 of it, and three rows
		// away stays flat.
		Assert.Equal(power, vertices[boilY * 32 + boilX].y, 4);
		Assert.Equal(power * 0.8f, vertices[(boilY + 1) * 32 + boilX].y, 4);
		Assert.Equal(0f, vertices[(boilY + 3) * 32 + boilX].y, 4);
	}

	[Fact]
	public void BSLiquidSplashSpreadsToTheNeighboursAndDampsAndPausesWithTime() {
		BSLiquid liquid = null;
		Engine.Build(() => {
			GameObject go = new GameObject("liquid", typeof(MeshFilter), typeof(MeshRenderer));
			go.GetComponent<MeshFilter>().sharedMesh = Grid(11);
			liquid = go.AddComponent<BSLiquid>();
		});
		Engine.Frame();
		Mesh mesh = liquid.GetComponent<MeshFilter>().sharedMesh;
		// Cell (5, 5) on an 11-wide grid is vertex 5 × 11 + 5 = 60.
		liquid.SplashAtXY(5, 5, 1f, false);
		Engine.Frame();
		Vector3[] first = mesh.vertices;
		Assert.Equal(1f, first[5 * 11 + 5].y, 4);
		foreach (int i in new[] { 4 * 11 + 4, 4 * 11 + 5, 4 * 11 + 6, 5 * 11 + 4, 5 * 11 + 6, 6 * 11 + 4, 6 * 11 + 5, 6 * 11 + 6 }) {
			// All eight neighbours, diagonals included, rise to 0.8 after one frame, while the
			// vertex three columns away has not moved yet.
			Assert.Equal(0.8f, first[i].y, 4);
		}
		Assert.Equal(0f, first[5 * 11 + 8].y, 4);

		Engine.RunFrames(3);
		// Three more frames carry the ripple the three columns out.
		Assert.NotEqual(0f, mesh.vertices[5 * 11 + 8].y);
		// A time scale of 0 must freeze the mesh; it is set back to 1 before the ripple is left to
		// damp to within ±0.01 over 300 frames.
		Time.timeScale = 0f;
		Vector3[] paused = mesh.vertices;
		Engine.RunFrames(5);
		Assert.Equal(paused, mesh.vertices);
		Time.timeScale = 1f;
		Engine.RunFrames(300);
		Assert.All(mesh.vertices, v => Assert.InRange(v.y, -0.01f, 0.01f));
	}

	[Fact]
	public void BSLiquidCircleJittersItsMeshWithMoreColumnsThanRows() {
		Mesh mesh = null;
		Engine.Build(() => {
			GameObject go = new GameObject("circle", typeof(MeshFilter));
			// All 3000 vertices start at zero, so any non-zero z was written by the circle's
			// jitter with 60 columns.
			mesh = go.GetComponent<MeshFilter>().mesh = new Mesh { vertices = new Vector3[60 * 50] };
			go.AddComponent<BSLiquidCircle>().cols = 60;
		});
		Engine.Frame();
		Assert.Contains(mesh.vertices, v => v.z != 0f);
	}

	[Fact]
	public void CHLiquidSplashSpreadsToTheNeighboursAndDampsAndPausesWithTheGame() {
		CHLiquid liquid = null;
		Engine.Build(() => {
			GameObject go = new GameObject("liquid", typeof(MeshFilter), typeof(MeshRenderer));
			go.GetComponent<MeshFilter>().sharedMesh = Grid(12);
			liquid = go.AddComponent<CHLiquid>();
			// Zero power and a long interval keep the component's own test splashes from
			// disturbing the measured ripple.
			liquid.splashTestPower = 0f;
			liquid.splashTestInterval = 1000f;
		});
		Engine.Frame();
		MeshFilter filter = liquid.GetComponent<MeshFilter>();
		liquid.SplashAtXY(5, 5, 1f, false);
		Engine.Frame();
		Vector3[] first = filter.sharedMesh.vertices;
		Assert.Equal(1f, first[5 * 12 + 5].y, 4);
		foreach (int i in new[] { 4 * 12 + 4, 4 * 12 + 5, 4 * 12 + 6, 5 * 12 + 4, 5 * 12 + 6, 6 * 12 + 4, 6 * 12 + 5, 6 * 12 + 6 }) {
			Assert.Equal(0.8f, first[i].y, 4);
		}
		Assert.Equal(0f, first[5 * 12 + 8].y, 4);

		Engine.RunFrames(3);
		Assert.NotEqual(0f, filter.sharedMesh.vertices[5 * 12 + 8].y);
		Vector3[] paused = filter.sharedMesh.vertices;
		// The game's pause flag, not the time scale, must freeze this mesh; the finally clears it
		// so later tests do not start paused.
		DORVEZATime.IsPaused = true;
		try {
			Engine.RunFrames(5);
		} finally {
			DORVEZATime.IsPaused = false;
		}
		Assert.Equal(paused, filter.sharedMesh.vertices);
		Engine.RunFrames(300);
		Assert.All(filter.sharedMesh.vertices, v => Assert.InRange(v.y, -0.01f, 0.01f));
	}

	static TriGrid ColourGrid(out TriGridAffector affector) {
		TriGrid grid = null;
		TriGridAffector made = null;
		Engine.Build(() => {
			grid = new GameObject("grid").AddComponent<TriGrid>();
			grid.width = 3;
			grid.height = 3;
			// Four colours of equal weight, clear first, so the lowest band draws nothing.
			grid.colorSet = new WeightedColorSet { colors = new List<WeightedColor> {
				new WeightedColor { color = Color.clear, weight = 1 },
				new WeightedColor { color = Color.red, weight = 1 },
				new WeightedColor { color = Color.green, weight = 1 },
				new WeightedColor { color = Color.blue, weight = 1 } } };
			made = new GameObject("affector").AddComponent<TriGridAffector>();
			// Two points of value 30 a quarter unit either side of the middle, one in each of two
			// neighbouring cells.
			made.points.Add(new TriGridPoint { Position = new Vector2(-0.25f, -0.25f), Value = 30f });
			made.points.Add(new TriGridPoint { Position = new Vector2(0.25f, -0.25f), Value = 30f });
			grid.affectors.Add(made);
		});
		affector = made;
		return grid;
	}

	static void AssertDrawnIn(Mesh mesh, Color color) {
		// A drawn cell pair shows as exactly six vertices, every one in the expected colour.
		Assert.Equal(6, mesh.vertices.Length);
		Assert.All(mesh.colors, c => Assert.Equal(color, c));
	}

	/// Each frame the affector adds 4 × 30 to two neighbouring cells and the grid takes 20 off: 100 a frame of 1000.
	[Fact]
	public void TriGridColoursFollowTheValuesItsAffectorsAddAndFadeWhenTheyStop() {
		TriGridAffector affector;
		TriGrid grid = ColourGrid(out affector);
		Mesh mesh = grid.GetComponent<MeshFilter>().mesh;
		// Going by the rate above: 200 after two frames draws nothing, 300 red, 500 green and 800
		// blue.
		Engine.RunFrames(2);
		Assert.Empty(mesh.vertices);
		Engine.Frame();
		AssertDrawnIn(mesh, Color.red);
		Engine.RunFrames(2);
		AssertDrawnIn(mesh, Color.green);
		Engine.RunFrames(3);
		AssertDrawnIn(mesh, Color.blue);

		affector.enabled = false;
		// With the affector off, twenty comes off each frame: 15 frames bring 800 to 500 (green),
		// 20 more to 100 (nothing), and five more leave it empty.
		Engine.RunFrames(15);
		AssertDrawnIn(mesh, Color.green);
		Engine.RunFrames(20);
		Assert.Empty(mesh.vertices);
		Engine.RunFrames(5);
		Assert.Empty(mesh.vertices);
	}

	[Fact]
	public void TriGridCellsAtTheirMaximumAreDrawnInTheTopColour() {
		TriGridAffector affector;
		TriGrid grid = ColourGrid(out affector);
		// Twelve frames would give 1200, but the value stops at 1000, which draws in the top
		// colour.
		Engine.RunFrames(12);
		AssertDrawnIn(grid.GetComponent<MeshFilter>().mesh, Color.blue);
	}

	/// With squares of one unit the 2 × 2 cells span -1..0 and 0..1; (0.9, -0.9) lies in cell (1, 0).
	[Fact]
	public void TriGridFindsTheCellUnderAPointAtAnySquareSizeAndSetReplacesItsValue() {
		TriGridAffector affector;
		TriGrid grid = ColourGrid(out affector);
		grid.squareSize = 1f;
		// The affector is turned off so that only the calls below change the values.
		affector.enabled = false;
		Engine.Frame();
		// The private list is read once; since the calls below change this same list, the asserts
		// see their effect.
		List<float> values = (List<float>)typeof(TriGrid).GetField("cellValues", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(grid);
		// A radius of zero sets only the cell under the point, which sits at index 1 of the four
		// values.
		grid.SetValuesInRadius(new Vector2(0.9f, -0.9f), 0f, 300f);
		Assert.Equal(new List<float> { 0f, 300f, 0f, 0f }, values);
		// SetValue replaces the 300 with 200 rather than adding to it.
		grid.SetValue(1, 0, 200f);
		Assert.Equal(new List<float> { 0f, 200f, 0f, 0f }, values);
	}

	[Fact]
	public void VertAnchorMapLooksUpTheAnchorEachVertexIsBoundTo() {
		// On the 3 × 3 grid with 2 and 2 on XZ, each vertex i is bound to anchor i.
		VertAnchorMapNGO map = new VertAnchorMapNGO(Grid(3), 2, 2, VertMapAxis.XZ);
		for (int i = 0; i < 9; i++) {
			Assert.Equal(i, map.GetMapIndexWithVertexIndex(i));
		}
	}
}
