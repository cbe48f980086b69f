/*
 * Runs the same noise-palette coloring and fading as ColorMesh, but stores each triangle's color
 * in the mesh's tangent array instead of its vertex colors. Start caches the mesh, fills a default
 * palette if empty, colors once, then recolors on a coroutine every updateInterval seconds while
 * enabled. Update advances the fade timer that SetFade starts, and each recolor pass reads it. A
 * ColorMeshMask on the same object leaves masked triangles as clear.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent (typeof (MeshFilter))]
public class ColorTangentMesh : MonoBehaviour {
	
	Mesh mesh;
	
	MeshFilter meshFilter;
	
	public float scale = 1f;
	public float timeScale = 1f;
	
	public int width = 32;
	public int height = 32;
	
	Vector4[] tangents;
	public List<Color> colorPallet;
	
	Vector3[] verts;
	
	/// <summary>
	/// The fade timer as a fraction of the duration, clamped to 0..1. It is only read while the
	/// duration is above zero, so the -1 sentinel never reaches the division.
	/// </summary>
	float FadeProgress {
		get {
			return Mathf.Clamp01(fadeTimer/fadeDuration);
		}
	}
	
	bool fadeAlphaOnly = false;
	Color fadeColor = Color.clear;
	float fadeTimer = -1f;
	/// <summary>
	/// A value of -1 (or anything not above zero) means no fade is running.
	/// </summary>
	float fadeDuration = -1f;
	float fadeAlpha = -1f;
	
	public float updateInterval = 0.07f;
	
	ColorMeshMask colorMeshMask;
	
	bool HasMask {
		get {
			return colorMeshMask != null;
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		meshFilter = GetComponent<MeshFilter>();
		mesh = meshFilter.mesh;
		verts = mesh.vertices;
		colorMeshMask = GetComponent<ColorMeshMask>();
		
		// One tangent per vertex. The loop writes them three at a time, so the vertex count must
		// be a multiple of three.
		tangents = new Vector4[mesh.vertices.Length];
		if (colorPallet.Count == 0) {
			// DEFAULT: yellow-ish
			colorPallet.Add(DORVEZAColor.RGB(255, 255, 10));
			colorPallet.Add(DORVEZAColor.RGB(231, 190, 19));
			colorPallet.Add(DORVEZAColor.RGB(193, 138, 16));
			colorPallet.Add(DORVEZAColor.RGB(221, 70, 15));
			colorPallet.Add(DORVEZAColor.RGB(191, 44, 0));
		}
		
		UpdateMeshColors();
		StartCoroutine(UpdateMeshColorsLoop());
		
	}
	
	IEnumerator UpdateMeshColorsLoop() {
		while (enabled) {
			UpdateMeshColors();
			yield return new WaitForSeconds(updateInterval);
		}
	}
	
	void Update() {
		if (fadeDuration > 0f) {
			fadeTimer += Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Updates the mesh's colors based on perlin noise
	/// </summary>
	void UpdateMeshColors() {
		Vector3 v = Vector2.zero;
		
		// Steps over whole triangles. The first vertex of each triangle picks the color for all
		// three.
		for (int c = 0, clen = tangents.Length; c < clen; c += 3) {
			v = verts[c];
			Color col = Color.clear;
			// The mask is tested on local x and z. Masked triangles stay clear but still pass
			// through the fade.
			if (!HasMask || (HasMask && !colorMeshMask.IsMasked(v.x, v.z))) {
				// Offsets by the vertex index and a time-based sine, so equal positions still get
				// different noise.
				col = GetColor(
					(v.x + 0.5f) + c * 0.05f,
					(v.z + 0.5f) + Mathf.Sin(Time.time * 0.4f) * 0.3f + 0.3f + c * 0.05f );
			}
			
			// Set Fade
			if (fadeDuration > 0f) {
				// Reaching the duration ends the fade for this vertex and all the rest of the
				// pass.
				if (fadeTimer >= fadeDuration) {
					// Finish
					fadeDuration = -1f;
					fadeTimer = 0f;
				}
				else 
				{
					if (!fadeAlphaOnly) {
						// Color
						float oldAlpha = col.a;
						// The blend runs from fadeColor at progress 0 to the noise color at 1,
						// keeping the noise alpha.
						col = Color.Lerp(fadeColor, col, FadeProgress);
						col.a = oldAlpha;
					} else {
						col.a = Mathf.Lerp(fadeAlpha, col.a, FadeProgress);
					}
				}
			}
			
			// Color converts to Vector4 with r, g, b and a in x, y, z and w.
			tangents[c] = col;
			tangents[c + 1] = col;
			tangents[c + 2] = col;
		}
		// Uploads all the tangents at once. Unlike ColorMesh, this mesh is not marked dynamic.
		mesh.tangents = tangents;
	}
	
	/// <summary>
	/// return a color for a given x and y
	/// </summary>
	/// <returns>The color.</returns>
	/// <param name="x">≥ 0f</param>
	/// <param name="y">≥ 0f</param>
	Color GetColor(float x, float y) {
		// With 5 colors, a noise of 0.47 gives 2.35, which blends palette entries 2 and 3 using
		// the weight from DORVEZAMath.ProgressBetween. A noise of 1.0 is clamped to index 4.
		float noise = Mathf.PerlinNoise(x * scale + Time.time * timeScale, y * scale);
		int a = Mathf.Clamp(Mathf.FloorToInt(colorPallet.Count * noise), 0, colorPallet.Count - 1);
		int b = Mathf.Clamp(Mathf.CeilToInt(colorPallet.Count * noise), 0, colorPallet.Count - 1);
		float p = DORVEZAMath.ProgressBetween(a, b, noise * colorPallet.Count);
		return Color.Lerp(colorPallet[a], colorPallet[b], p);
	}
	
	/// <param name="color">Color for fade target.</param>
	/// <param name="duration">Duration in seconds.</param>
	public void SetFade(Color color, float duration) {
		// Restarts the timer and replaces any running fade. A duration of zero or less starts
		// none.
		fadeColor = color;
		fadeDuration = duration;
		
		fadeTimer = 0f;
		
		fadeAlphaOnly = false;
	}
	
	/// <summary>
	/// Fade the color mesh's alpha only.
	/// </summary>
	/// <param name="alpha">Alpha.</param>
	/// <param name="duration">Duration in seconds.</param>
	public void SetFade(float alpha, float duration) {
		// The alpha-only fade. It likewise restarts the timer.
		fadeAlpha = alpha;
		fadeDuration = duration;
		
		fadeTimer = 0f;
		
		fadeAlphaOnly = true;
	}
	
	
}
