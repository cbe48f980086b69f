/*
 * Simulates flowing lava drawn into a 64×64 texture. Start fills the image from a Perlin-noise
 * palette, builds the brushes and assigns the texture to the material. LateUpdate scrolls the mesh
 * UVs down by one texel across each interval, then shifts the image itself by one row and snaps
 * the UVs back, so the flow looks continuous. Impacts, strokes and colour drops arrive as world
 * positions, are raycast onto the collider and become grid cells. Edits to imageData reach the
 * texture only through Paint, which runs once in a frame after Dirty.
 */
using System.Collections.Generic;
using UnityEngine;


[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class CHPaintPool : MonoBehaviour
{

    /// <summary>
    /// Palette read by GetFlowColor; low noise picks early entries and high noise picks later ones.
    /// </summary>
    List<Color> lavaColors = new List<Color>();

    int gridWidth = 64;
    int gridHeight = 64;
    int cellCount;
    int halfWidth;
    int halfHeight;

    MeshFilter meshFilter;
    Mesh mesh;
    Material material;

    Color32[] colors;
    DORVEZAImageData imageData;
    Texture2D texture;

    DORVEZAImageData stampColor;
    DORVEZAImageData brushMask;
    DORVEZAColorBrush brush;
    DORVEZASmearBrush smearBrush;
    DORVEZAPushBrush pushBrush;
    Vector3 previousMousePosition;
    DORVEZASmearBrush[] smearBrushes;

    /// <summary>
    /// moveTimer advances at twice real time, so with an interval of 1 a row shift happens every
    /// 0.5 s.
    /// </summary>
    float moveInterval = 1f;
    float moveTimer;

    /// <summary>
    /// originalUVs are the mesh UVs pulled toward the centre; shiftedUVs is a reused buffer for the
    /// frames between shifts.
    /// </summary>
    Vector2[] originalUVs;
    Vector2[] shiftedUVs;

    bool dirty = false;

    public Texture2D brushTexture;
    public Texture2D impactTexture;
    public Texture2D impactLargeTexture;

    DORVEZAColorBrush impactBrush;
    DORVEZAColorBrush impactLargeBrush;

    public LayerMask collisionLayerMask;

    public float brushPressure = 0.8f;

    /// <summary>
    /// Counts row shifts and gives the noise y for each new row (-1 - pixelsMoved), so the incoming
    /// rows continue the noise field below the first rows instead of repeating them.
    /// </summary>
    int pixelsMoved;


    void Start()
    {
        lavaColors.Add(DORVEZAColor.RGB(255, 235, 0));
        lavaColors.Add(DORVEZAColor.RGB(255, 198, 0));
        lavaColors.Add(DORVEZAColor.RGB(247, 168, 0));
        lavaColors.Add(DORVEZAColor.RGB(253, 130, 0));
        lavaColors.Add(DORVEZAColor.RGB(231, 115, 5));
        lavaColors.Add(DORVEZAColor.RGB(157, 58, 0));
        lavaColors.Add(DORVEZAColor.RGB(134, 49, 0));
        lavaColors.Add(DORVEZAColor.RGB(91, 31, 0));
        lavaColors.Add(DORVEZAColor.RGB(67, 26, 0));

        meshFilter = GetComponent<MeshFilter>();
        mesh = meshFilter.mesh;
        material = GetComponent<Renderer>().material;

        // Scaling by 0.95 leaves a margin, so u = 0 becomes 0.025. That exceeds the 1/64 (about
        // 0.016) scroll, so shifted UVs stay inside the texture.
        originalUVs = ScaleCloneUVs(
            (Vector2[])mesh.uv.Clone(),
            .95f
            );
        shiftedUVs = (Vector2[])originalUVs.Clone();

        texture = new Texture2D(gridWidth, gridHeight, TextureFormat.ARGB32, false);
        // Clamp stops texels on one edge from bleeding in from the opposite edge.
        texture.wrapMode = TextureWrapMode.Clamp;

        cellCount = gridWidth * gridHeight;
        halfWidth = gridWidth / 2;
        halfHeight = gridHeight / 2;


        // Hard-coded to 64×64; this must match gridWidth and gridHeight, which MovePixels and
        // RaycastHit use for indexing.
        imageData = new DORVEZAImageData(64, 64);

        for (int x = 0; x < 64; x++)
        {
            for (int y = 0; y < 64; y++)
            {
                imageData.SetPixel(x, y, GetFlowColor(x, y));
            }
        }


        stampColor = imageData.GetImageData(20, 20, 24, 24);

        brushMask = new DORVEZAImageData(brushTexture);
        smearBrush = new DORVEZASmearBrush(brushMask, imageData);
        pushBrush = new DORVEZAPushBrush(16, 16, imageData);
        smearBrush.pressure = brushPressure;
        smearBrush.spacing = 1f;

        // Uploads the initial noise once before the texture goes onto the material.
        Paint();

        smearBrushes = new DORVEZASmearBrush[4];
        for (int i = 0; i < 4; i++)
        {
            smearBrushes[i] = new DORVEZASmearBrush(brushMask, imageData);
            smearBrushes[i].pressure = 0.8f;
            smearBrushes[i].spacing = 1.5f;
            smearBrushes[i].maxStrokeDistance = 40f;
        }

        GetComponent<Renderer>().material.mainTexture = texture;

        impactBrush = new DORVEZAColorBrush(impactTexture);
        impactLargeBrush = new DORVEZAColorBrush(impactLargeTexture);
    }

    Vector2[] FormatUVs(Vector2[] uvs)
    {
        Vector2[] outUVs = (Vector2[])uvs.Clone();
        for (int i = 0, l = outUVs.Length; i < l; i++)
        {
            int destX = i % 33;
            int destY = Mathf.RoundToInt(i / 33);
            DORVEZADebug.Log(destX, destY, i, destY * 33 + destX);
            destX = (int)DORVEZAMath.RoundTo(destX, 4);
            destY = (int)DORVEZAMath.RoundTo(destY, 4);

            int destIndex = destY * 33 + destX;
            outUVs[i] = uvs[destIndex];
        }
        return outUVs;
    }

    /// <summary>
    /// Scales in place about (0.5, 0.5) and returns the same array, so callers pass a clone. With
    /// scale 0.95, u = 1 becomes 0.975. A scale of exactly 1 returns the array untouched.
    /// </summary>
    Vector2[] ScaleCloneUVs(Vector2[] uvs, float scale = 1f)
    {
        if (scale == 1f)
            return uvs;
        for (int i = 0, l = uvs.Length; i < l; i++)
        {
            uvs[i] = (uvs[i] - DORVEZAMath.Vector2Half) * scale + DORVEZAMath.Vector2Half;
        }
        return uvs;
    }

    void LateUpdate()
    {
        moveTimer += Time.deltaTime * 2f;

        // A full interval moves the pixels and restores the unshifted UVs, so the real row shift
        // replaces the UV offset that built up.
        if (moveTimer >= moveInterval)
        {
            // Subtracting keeps any overshoot, so a timer of 1.03 carries 0.03 into the next
            // interval.
            moveTimer -= moveInterval;
            MovePixels();
            mesh.uv = originalUVs;
            pixelsMoved++;
        }
        else
        {
            float progress = Mathf.Clamp01(moveTimer / moveInterval);
            // At full progress the offset is moveInterval/64 downward, one texel when the interval is 1;
            // halfway through it is 1/128.
            Vector2 moveDist = new Vector2(0f, (-moveInterval / 64f));
            for (int i = 0; i < originalUVs.Length; i++)
            {
                shiftedUVs[i] = DORVEZAMath.ClampVector01(originalUVs[i] + moveDist * progress);
            }
            mesh.uv = shiftedUVs;
        }

        // Real time since startup ignores timeScale, so the shader keeps animating while the game
        // is paused.
        material.SetFloat("_TimeValue", Time.realtimeSinceStartup);

        // Several edits in one frame lead to a single texture upload.
        if (dirty)
        {
            dirty = false;
            Paint();
        }
    }

    public void Dirty()
    {
        dirty = true;
    }

    void SpiralLoop()
    {
        int k = 0;

        int startRow = 0;
        int startCol = 0;
        int endRow = gridWidth;
        int endCol = gridHeight;
        while (startRow < endRow && startCol < endCol)
        {
            for (k = startCol; k < endCol; ++k)
            {
                PixelProcess(startRow, k);
            }

            startRow++;

            for (k = startRow; k < endRow; ++k)
            {
                PixelProcess(k, endCol - 1);
            }

            endCol--;

            if (startRow < endRow)
            {
                for (k = endCol - 1; k >= startCol; --k)
                {
                    PixelProcess(endRow - 1, k);
                }

                endRow--;
            }

            if (startCol < endCol)
            {
                for (k = endRow - 1; k >= startRow; --k)
                {
                    PixelProcess(k, startCol);
                }

                startCol++;
            }
        }
    }

    

    /// <summary>
    /// Perlin noise at (x, y)·0.1 is scaled by the palette size and split into floor and ceiling
    /// indices, both clamped to the list. ProgressBetween of the scaled value then sets the blend.
    /// With 9 colours and noise 0.5, 4.5 gives lo 4 and hi 5.
    /// </summary>
    Color GetFlowColor(int x = 0, int y = 0)
    {
        float noise = Mathf.PerlinNoise(x * 0.1f, y * 0.1f);
        int lo = Mathf.Clamp(Mathf.FloorToInt(lavaColors.Count * noise), 0, lavaColors.Count - 1);
        int hi = Mathf.Clamp(Mathf.CeilToInt(lavaColors.Count * noise), 0, lavaColors.Count - 1);
        float loerp = DORVEZAMath.ProgressBetween(lo, hi, noise * lavaColors.Count);
        return Color.Lerp(lavaColors[lo], lavaColors[hi], loerp);
    }

    void PixelProcess(int x, int y)
    {
        Color color = GetFlowColor(x, y);

        if (x == halfWidth && y == halfHeight) { }
        else if (y < halfHeight && (x < halfWidth ? x >= y : x < gridHeight - y))
        {
            color = imageData.GetPixel(x, y + 1);
        }
        else if (x < halfWidth && (y < halfHeight ? y > x : y < gridWidth - x))
        {
            color = imageData.GetPixel(x + 1, y);
        }
        else if (y >= halfHeight && (x <= halfWidth ? x >= gridHeight - y : x < y))
        {
            color = imageData.GetPixel(x, y - 1);
        }
        else if (x >= halfWidth && (y >= halfHeight ? x >= y : x >= gridHeight - y))
        {
            color = imageData.GetPixel(x - 1, y);
        }

        imageData.SetPixel(x, y, color);
    }

    /// <summary>
    /// Walks from the last cell down so that each cell takes the value gridWidth cells earlier
    /// before that source is overwritten. The first gridWidth cells then get fresh colours sampled
    /// at y = -1 - pixelsMoved. For example, cell 64 takes cell 0's old colour, and then cell 0 is
    /// refilled.
    /// </summary>
    void MovePixels()
    {
        for (int i = cellCount - 1; i >= 0; i--)
        {
            if (i < gridWidth)
            {
                imageData.SetPixel(i, GetFlowColor(i, -1 - pixelsMoved));
            }
            else
            {
                DORVEZADebug.BreakIf(imageData == null, "Image data is null");
                imageData.SetPixel(i, imageData.GetPixel(i - gridWidth));
            }

        }
        Dirty();
    }

    /// <summary>
    /// Indices outside 0–3 return null.
    /// </summary>
    public DORVEZASmearBrush GetSmearBrush(int index)
    {
        if (index >= 0 && index < smearBrushes.Length)
        {
            return smearBrushes[index];
        }
        return null;
    }

    public void RaycastBrush(Vector3 source, DORVEZAColorBrush brush, bool draw = true)
    {
        // Casts straight down; Unity normalises the direction, and RaycastHit searches an
        // unlimited distance.
        Ray ray = new Ray(source, new Vector3(0, -100, 0));
        RaycastBrush(ray, brush, draw);
    }

    /// <summary>
    /// With draw true the brush strokes into imageData; with false it only moves to the cell. A
    /// miss leaves the brush alone. Neither path calls Dirty, so the result shows after the next
    /// Dirty.
    /// </summary>
    public void RaycastBrush(Ray ray, DORVEZAColorBrush brush, bool draw = true)
    {
        DORVEZAPoint point;
        if (RaycastHit(ray, out point))
        {
            if (draw)
            {
                brush.Stroke(ref imageData, point.x, point.y);
            }
            else
            {
                brush.MoveTo(point.x, point.y);
            }
        }
    }

    bool RaycastHit(Ray ray, out DORVEZAPoint hitPoint)
    {
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, collisionLayerMask))
        {
            // Moves the hit into the hit object's local space and adds half, mapping a local span
            // of −0.5 to 0.5 onto 0 to 1. Local x and z are then scaled to grid cells, so local x
            // 0.25 and z −0.5 give cell (48, 0).
            Vector3 point = hit.transform.InverseTransformPoint(hit.point) + DORVEZAMath.Vector3Half;
            int x = Mathf.RoundToInt(point.x * gridWidth);
            int y = Mathf.RoundToInt(point.z * gridHeight);
            hitPoint = new DORVEZAPoint(){ x = x, y = y };
            return true;
        }
        // A miss returns false with cell (0, 0).
        hitPoint = new DORVEZAPoint(){ x = 0, y = 0 };
        return false;
    }

    public void Paint(bool includeMipMaps = false)
    {
        imageData.Paint(texture, includeMipMaps);
    }

    public void BasicColorInject(Vector3 position, Color color)
    {
        Ray ray = new Ray(position, Vector3.down * 100);
        DORVEZAPoint hitPoint;
        if (RaycastHit(ray, out hitPoint))
        {
            // Integer Range excludes 12, so the radius is 9, 10 or 11 cells.
            imageData.FillCircle(hitPoint.x, hitPoint.y, UnityEngine.Random.Range(9, 12), color);
            Dirty();
        }
    }

    public void Impact(Vector3 position, bool hardImpact = false)
    {
        Ray ray = new Ray(position, Vector3.down * 100);
        DORVEZAPoint hitPoint;
        if (RaycastHit(ray, out hitPoint))
        {
            // hardImpact selects the large impact brush.
            imageData.Render(hardImpact ? impactLargeBrush : impactBrush, hitPoint);
            Dirty();
        }
    }

    public void Brush(DORVEZAColorBrush colorBrush, DORVEZAPoint position)
    {
        Brush(colorBrush, position.x, position.y);
    }

    /// <summary>
    /// Unlike RaycastBrush, this marks the image dirty, so the stroke uploads at the next
    /// LateUpdate.
    /// </summary>
    public void Brush(DORVEZAColorBrush colorBrush, int x, int y)
    {
        imageData.Render(colorBrush, x, y);
        Dirty();
    }
}
