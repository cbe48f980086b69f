/*
 * Animates a mesh's vertex colors with Perlin noise mapped onto a color palette, so each triangle
 * gets one flat color, and can lay a timed fade toward a color or an alpha over it. Start caches
 * the mesh and its vertices, adds a default five-color palette if none is set, paints once and
 * starts a coroutine that repaints every updateInterval seconds while the component is enabled.
 * Update only advances the fade timer, so the fade moves in steps no finer than updateInterval. An
 * optional ColorMeshMask on the same object keeps chosen faces transparent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// requires a mesh filter and refrence to a mesh with only one material
[RequireComponent(typeof(MeshFilter))]
public class Color32Mesh : MonoBehaviour {

	public float scale = 1;
	public float timeScale = 1;
	
	public int width = 32;
	public int height = 32;

	private Mesh mesh;
	private MeshFilter meshFilter;
	private Color32[] colors;
	private Color32 fadeColor = new Color32(0, 0, 0, 0);
	
	public List<Color32> colorPallet;
	public float updateInterval = 0.07f;
	
	private Vector3[] verts;

	/// <summary>
	/// Fraction of the fade elapsed, clamped to 0..1: at 0 the fade color or alpha shows fully, and
	/// at 1 the plain noise color shows.
	/// </summary>
	private float FadeProgress {get{return Mathf.Clamp01(fadeTimer / fadeDuration);}}
	
	private float fadeTimer = -1;
	private float fadeDuration = -1;
	private float fadeAlpha = -1;
	private bool fadeAlphaOnly = false;
	
	private ColorMeshMask colorMeshMask;
	private bool HasMask
	{
		get {
			return colorMeshMask != null;
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		meshFilter = GetComponent<MeshFilter>();
		
		// Reading MeshFilter.mesh gives this renderer its own mesh instance, so the colors written
		// here do not change other objects that share the asset.
		mesh = meshFilter.mesh;
		
		verts = mesh.vertices;
		
		mesh.MarkDynamic();
		
		colorMeshMask = GetComponent<ColorMeshMask>();

		// Create the color array
		colors = new Color32[mesh.vertices.Length];
				
		if(colorPallet.Count == 0)
		{
			colorPallet.Add(new Color32(255, 255, 10, 255));
			colorPallet.Add(new Color32(231, 190, 19, 255));
			colorPallet.Add(new Color32(193, 138, 16, 255));
			colorPallet.Add(new Color32(221, 70, 15, 255));
			colorPallet.Add(new Color32(191, 44, 0, 255));
		}

		UpdateMeshColors();
		
		StartCoroutine(UpdateMeshColorsLoop());
	}

	IEnumerator UpdateMeshColorsLoop()
	{
		while(enabled)
		{
			UpdateMeshColors();		
			
			yield return new WaitForSeconds(updateInterval);
		}	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(fadeDuration > 0)
		{
			fadeTimer += Time.deltaTime;
		}
	}
	
	private void UpdateMeshColors()
	{
		int u = 0;
		int v = 0;
		Vector3 thisVert = Vector2.zero;
		
		// Steps one triangle at a time and reads only its first vertex, so the vertex array is
		// expected to hold three unshared vertices per face in order. The i * 0.05 term shifts the
		// noise sample for each face so that neighbouring faces differ.
		for (int i = 0, length = colors.Length; i < length; i += 3)
		{
			// pass vert to perlin noise 
			thisVert = verts[i];
			
			// masked verts stay transparent
			Color32 newColor = new Color32(0, 0, 0, 0);
			
			if(!HasMask || (HasMask && !colorMeshMask.IsMasked(thisVert.x, thisVert.z)))
			{
				newColor = GetColor(thisVert.x + 0.5f + i * 0.05f, 
				                    thisVert.z + 0.5f + Mathf.Sin(Time.time * 0.4f) * 0.3f + 0.3f + i * 0.05f);
			}
			
			// handle flash overlay
			if(fadeDuration > 0)
			{
				// stop and reset fade
				if(fadeTimer >= fadeDuration)
				{
					fadeDuration = -1;
					fadeTimer = 0;
				}
				else if(!fadeAlphaOnly)
				{
					// The color fade keeps the face's own alpha, so masked faces with alpha 0 stay
					// hidden during a flash.
					float origAlpha = newColor.a / 255f;

					newColor = Color32.Lerp(fadeColor, newColor, FadeProgress);
					
					newColor.a = (byte)(255 * origAlpha);
				}
				// is just alpha fade, masked or not
				else
				{
					newColor.a = (byte)(255 * Mathf.Lerp(fadeAlpha, newColor.a / 255f, FadeProgress));
				}
			}
			
			colors[i] = newColor;
			colors[i + 1] = newColor;
			colors[i + 2] = newColor;
		}

		mesh.colors32 = colors;
	}
	
	private Color32 GetColor(float x, float y)
	{
		// Perlin noise to vary between 0f -> 1f
		float newValue = Mathf.PerlinNoise(x * scale + Time.time * timeScale, y * scale);

		// Needs to be between 0f -> colorPallet.Count
		int col = Mathf.Clamp(Mathf.FloorToInt(colorPallet.Count * newValue), 0, colorPallet.Count - 1);
		
		int col2 = Mathf.Clamp(Mathf.CeilToInt(colorPallet.Count * newValue), 0, colorPallet.Count - 1);
		
		float colorProgress = DORVEZAMath.ProgressBetween(col, col2, newValue * colorPallet.Count);
		
		return Color32.Lerp(colorPallet[col], colorPallet[col2], colorProgress);
	}

	// duration = 0 for no change
	public void SetFade(Color32 color, float duration)
	{
		fadeColor = color;
		
		fadeDuration = duration;
		
		fadeTimer = 0;
		
		fadeAlphaOnly = false;
	}

	// duration = 0 for no change
	public void SetFade(float alpha, float duration)
	{
		fadeAlpha = alpha;
		
		fadeDuration = duration;
		
		fadeTimer = 0;
		
		fadeAlphaOnly = true;
	}


}
