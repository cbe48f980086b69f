/*
 * The game scene's painted and coloured surfaces, as the editor laid them out. At the game's lava
 * (the CHLiquid the platform splashes): the lava paint pool, whose CHLava boils its BSLiquid
 * ripples and CHPaintPool's flowing lava texture, with a box on a layer of its own for their
 * raycasts and plain square stamps for its impact and boil brushes (the art is not here); and
 * three lava colour meshes on unwelded grids, one masked. The volcano gets its vertex colours, its
 * lava spits their low-poly normals and the scenery its vertex-colour converter. One root "Grids"
 * holds the colour grids that a brush in their middle paints; they hang in the sky, away from the
 * coins and masks their 2D boxes would otherwise touch.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Surfaces {
	public static void Build() {
		Transform lava = Object.FindObjectOfType<CHLiquid>().transform;
		LavaPool(lava);
		ColorMeshes(lava);
		Object.FindObjectOfType<KAVolcano>().gameObject.AddComponent<VertexColorSetter>();
		Object.FindObjectOfType<KALavaSpitPrefabPool>().prefab.AddComponent<BSLowPoly>();
		Parts.Fill(GameObject.Find("Scenery").AddComponent<VertexColorConverter>());
		Grids();
	}

	// The pool's BSLiquid has 32 by 32 cells, as CHLava's boil and its raycasts count them, and its
	// texture 64 by 64, flowing over the grid's UVs.
	static void LavaPool(Transform lava) {
		int layer = LayerMask.NameToLayer("Lava");
		Parts.Add<CHLava>("LavaPool", lava, pool => {
			pool.gameObject.layer = layer;
			BSLiquid liquid = pool.GetComponent<BSLiquid>();
			liquid.res = 32;
			liquid.collisionLayerMask = 1 << layer;
			Mesh mesh = Parts.GridMesh(liquid.res - 1);
			Vector3[] vertices = mesh.vertices;
			Vector2[] uvs = new Vector2[vertices.Length];
			for (int i = 0; i < uvs.Length; i++) {
				uvs[i] = new Vector2(vertices[i].x + 0.5f, vertices[i].z + 0.5f);
			}
			mesh.uv = uvs;
			Parts.Shown(pool.gameObject, mesh);
			pool.gameObject.AddComponent<BoxCollider>();
			CHPaintPool paint = pool.GetComponent<CHPaintPool>();
			paint.collisionLayerMask = 1 << layer;
			paint.impactTexture = Stamp("LavaImpact", 6);
			paint.impactLargeTexture = Stamp("LavaImpactLarge", 12);
			pool.boilBrushes = new DORVEZABrushSet { textures = { Stamp("LavaBoil0", 3), Stamp("LavaBoil1", 5) } };
		});
	}

	// A square of white, the plainest brush.
	static Texture2D Stamp(string name, int size) {
		Texture2D texture = new Texture2D(size, size) { name = name };
		Color[] pixels = new Color[size * size];
		for (int i = 0; i < pixels.Length; i++) {
			pixels[i] = Color.white;
		}
		texture.SetPixels(pixels);
		return texture;
	}

	// Each colours its triangles one by one, so every triangle has vertices of its own.
	static void ColorMeshes(Transform lava) {
		Unwelded(Parts.Add<ColorMeshMask>("LavaColorMesh", lava).gameObject);
		Unwelded(Parts.Add<Color32Mesh>("LavaColor32Mesh", lava).gameObject);
		Unwelded(Parts.Add<ColorTangentMesh>("LavaColorTangentMesh", lava).gameObject);
	}

	static void Unwelded(GameObject go) {
		Mesh grid = Parts.GridMesh(8);
		Vector3[] welded = grid.vertices;
		int[] corners = grid.triangles;
		Vector3[] vertices = new Vector3[corners.Length];
		int[] triangles = new int[corners.Length];
		for (int i = 0; i < corners.Length; i++) {
			vertices[i] = welded[corners[i]];
			triangles[i] = i;
		}
		Parts.Shown(go, new Mesh { vertices = vertices, triangles = triangles });
	}

	// The grids, 16 points a side half a unit apart, and the brush that paints them: a square of
	// nine points of 100 each frame against the 20 the cells lose, so the cells under it fill up
	// through the colour set's bands (the first, clear, draws nothing).
	static void Grids() {
		Transform root = Parts.Node("Grids").transform;
		root.position = new Vector3(0f, 15f, 40f);
		TriGridBrush brush = Parts.Add<TriGridBrush>("TriGridBrush", root, b => {
			for (int i = 0; i < 9; i++) {
				b.points.Add(new TriGridPoint { Position = new Vector2(i % 3 - 1, i / 3 - 1) * 0.5f, Value = 100f });
			}
		});
		Grid<TriGrid32>(root, brush);
		Grid<TriGridSpriteRenderer>(root, brush);
		Parts.Add<TriGridTangentColor>("TriGridTangentColor", root, grid => {
			grid.width = grid.height = 16;
			grid.colorSet = Colors();
			grid.AddAffector(brush);
		});
	}

	static void Grid<T>(Transform root, TriGridBrush brush) where T : TriGrid {
		Parts.Add<T>(typeof(T).Name, root, grid => {
			grid.width = grid.height = 16;
			grid.colorSet = Colors();
			grid.AddAffector(brush);
		});
	}

	static WeightedColorSet Colors() {
		WeightedColorSet set = new WeightedColorSet { colors = new List<WeightedColor>() };
		foreach (Color color in new[] { Color.clear, KAColor.Blue, KAColor.Green, KAColor.Yellow, KAColor.Red }) {
			set.colors.Add(new WeightedColor { color = color, weight = 1 });
		}
		return set;
	}
}
