/*
 * Builds a dynamic 2D mesh over a grid of (width-1) by (height-1) cells. Affectors add or set
 * float values in these cells each frame. Values are clamped to [0, maxCellValue] and lose degrade
 * on every redrawing Update, independent of frame time. Each cell's normalised value picks a color
 * index from colorSet. The indices of neighbouring cells then decide whether the cell draws as a
 * square, one of four half-cell triangles or nothing, and a lower color can fill the other half.
 * Colors are written per vertex into mesh tangents. Start builds the lists and sizes the bounds
 * collider, so it must run before any value call.
 */
using UnityEngine;
using System.Collections.Generic;
 
[RequireComponent(typeof(BoxCollider2D))]                       // Used to perform collision/position tests for the renderer since it is 2D only.
[RequireComponent(typeof(MeshFilter))]                          // Used to hold the calculated mesh.
[RequireComponent(typeof(MeshRenderer))]                        // Used to render the mesh.
public class TriGridTangentColor : MeshController, ITriGridAffectorCanvas 
{
    public bool debug = false;

    public int width = 1;                                       // The number of points in each horizontal row.
    public int height = 1;                                      // The number of points in each vertical column.

    /// <summary>
    /// Integer halves of width and height, set in Start. PushShape uses them to place cell vertices
    /// around the transform.
    /// </summary>
    int halfWidth = 1;
    int halfHeight = 1; 

    List<Vector3> vertices;                                     // List of vertices held for building the mesh.
    List<int> triangles;                                        // List of triangle Indices held for building the mesh.
    List<Vector4> meshColors;

    List<float> cellValues;            // List of objects representing values at a point in the grid.
    /// <summary>
    /// Per-cell index into colorSet, parallel to cellValues. Each entry is -1 until the first
    /// UpdateColorIndices.
    /// </summary>
    List<int> colorIndices;
    BoxCollider2D boxCollider2D;        // Used to check if a point is within a point of the grid since we assume its 2D.

    public float squareSize = 0.5f;                             // The world distance between points.

    public float MaxCellValue { get { return maxCellValue; } }

    /// <summary>
    /// Upper clamp for every cell value, and the divisor that turns a value into the 0–1 progress
    /// used for color lookup.
    /// </summary>
    public float maxCellValue = 1000.0f;

    /// <summary>
    /// Scales only values that come from a TriGridPoint. The position and coordinate overloads use
    /// value as given.
    /// </summary>
    public float valueModifier = 1.0f;

    /// <summary>
    /// Subtracted from every cell once per redrawing Update, not scaled by Time.deltaTime.
    /// </summary>
    public float degrade = 20.0f;

    public WeightedColorSet colorSet;

    /// <summary>
    /// Sum of the truncated cell values after the latest decay, and the sum from the decay before
    /// it. Update uses both to decide when to stop rebuilding.
    /// </summary>
    int lastCellValueCount = 0;
    int previousLastCellValueCount = 0;

    public List<TriGridAffector> affectors = new List<TriGridAffector>();

    void Start()
    {
        // Integer division, so width 5 gives halfWidth 2.
        halfWidth = width / 2;
        halfHeight = height / 2;

        colorSet.Setup();

        boxCollider2D = GetComponent<BoxCollider2D>();

        // The collider spans from the first grid point to the last, so width 5 with squareSize 0.5
        // gives 2 units. The position-based AddValue and SetValue ignore points outside it.
        boxCollider2D.size = new Vector2((width - 1) * squareSize, (height - 1) * squareSize); 

        mesh.MarkDynamic();

        vertices = new List<Vector3>();
        meshColors = new List<UnityEngine.Vector4>();
        triangles = new List<int>();

        cellValues = new List<float>();
        colorIndices = new List<int>();

        // One cell for each square between points, so width 4 and height 3 give 3 × 2 = 6 cells.
        int grids = (width - 1) * (height - 1);

        for(int i = 0; i < grids; i ++)
        {
            cellValues.Add(0.0f);
            colorIndices.Add(-1);
        }
    }

    /// <summary>
    /// Local x of the leftmost row of points, which centres the grid on the transform. For example,
    /// width 5 with squareSize 0.5 gives -1. YOffset does the same vertically.
    /// </summary>
    private float XOffset { get { return (width - 1) * squareSize * -0.5f; } }
    private float YOffset { get { return (height - 1) * squareSize * -0.5f; } }

    public void AddValue(TriGridPoint point)
    {
        AddValue(point.Position, point.Value * valueModifier);
    }
    public void AddValue(TriGridPoint point, Vector2 offset)
    {
        AddValue(point.Position + offset, point.Value * valueModifier);
    }
    public void AddValue(Vector3 worldPosition, float value = 0.0f)
    {
        AddValue((Vector2)worldPosition, value);
    }

    /// <summary>
    /// Snaps the position to a grid cell and adds value at x and y ± gridOffset. The four writes
    /// spread out only when the offset crosses a rounding boundary. With squareSize 0.5, x = 3
    /// gives 2.75 and 3.25, which both round to 3, so cell (3, y) receives the value four times.
    /// </summary>
    public void AddValue(Vector2 position, float value = 0.0f)
    {
        if (boxCollider2D.OverlapPoint(position))
        {
            int x = -1;
            int y = -1;
            
            float gridOffset = (squareSize * 0.5f);
            
            WorldToGridPoint(position, out x, out y);
            
            AddValue(x - gridOffset, y - gridOffset, value);
            AddValue(x + gridOffset, y - gridOffset, value);
            AddValue(x + gridOffset, y + gridOffset, value);
            AddValue(x - gridOffset, y + gridOffset, value);
        }
    }

    /// <summary>
    /// Coordinates clamped to width-1 or width still fall outside the cell range, and AddCellValue
    /// drops those writes.
    /// </summary>
    public void AddValue(float x, float y, float value = 0.0f)
    {
        int xInt = Mathf.Clamp(Mathf.RoundToInt(x), 0, width);

        int yInt = Mathf.Clamp(Mathf.RoundToInt(y), 0, height);

        AddValue(xInt, yInt, value);
    }

    /// <summary>
    /// An off-grid x or y gives index -1, which AddCellValue ignores.
    /// </summary>
    public void AddValue(int x, int y, float value)
    {
        AddCellValue(GetCellIndex(x, y), value);
    }

    /// <summary>
    /// Moves the old sum into previousLastCellValueCount, then subtracts value from every cell and
    /// totals the truncated results. For example, cells of 2.7 and 0.5 with value 0.5 become 2.2
    /// and 0, giving a count of 2.
    /// </summary>
    void RemoveValueFromAll(float value)
    {
        previousLastCellValueCount = lastCellValueCount;
        lastCellValueCount = 0;

        for (int i = 0, len = cellValues.Count; i < len; i++)
        {
            AddCellValue(i, -value);

            lastCellValueCount += (int)cellValues[i];
        }
    }

    void AddCellValue(int cellIndex, float newValue)
    {
        if(cellIndex >= 0 && cellIndex < cellValues.Count)
            SetCellValue(cellIndex, cellValues[cellIndex] + newValue);
    }

    /// <summary>
    /// Every write passes through this clamp, so each cell stays within [0, maxCellValue]. An
    /// out-of-range index changes nothing.
    /// </summary>
    void SetCellValue(int cellIndex, float newValue)
    {
        if (cellIndex >= 0 && cellIndex < cellValues.Count)
            cellValues[cellIndex] = Mathf.Clamp(newValue, 0f, maxCellValue);
    }

    public void SetValue(TriGridPoint point)
    {
        SetValue(point.Position, point.Value * valueModifier);
    }
    public void SetValue(TriGridPoint point, Vector2 offset)
    {
        SetValue(point.Position + offset, point.Value * valueModifier);
    }
    public void SetValue(Vector3 worldPosition, float value = 0.0f)
    {
        SetValue((Vector2)worldPosition, value);
    }

    public void SetValue(Vector2 position, float value = 0.0f)
    {
        if (boxCollider2D.OverlapPoint(position))
        {
            int x = -1;
            int y = -1;

            float gridOffset = (squareSize * 0.5f);

            WorldToGridPoint(position, out x, out y);

            SetValue(x - gridOffset, y - gridOffset, value);
            SetValue(x + gridOffset, y - gridOffset, value);
            SetValue(x + gridOffset, y + gridOffset, value);
            SetValue(x - gridOffset, y + gridOffset, value);
        }
    }

    public void SetValue(float x, float y, float value = 0.0f)
    {
        int xInt = Mathf.Clamp(Mathf.RoundToInt(x), 0, width);

        int yInt = Mathf.Clamp(Mathf.RoundToInt(y), 0, height);

        SetValue(xInt, yInt, value);
    }

    public void SetValue(int x, int y, float value)
    {
        SetCellValue(GetCellIndex(x, y), value);
    }

    /// <summary>
    /// Sets cells whose grid coordinates lie in a circle around position. Both corners position ±
    /// radius are snapped to grid coordinates, and the radius d in cells is the larger x distance
    /// from the centre cell to either corner. For example, radius 1 with squareSize 0.5 and unit
    /// scale puts the corners about two cells away, so d = 2, r2 = 4, and a cell at offset (1, 1)
    /// qualifies. No collider test is made, and value is written unscaled.
    /// </summary>
    public void SetValuesInRadius(Vector2 position, float radius, float value)
    {
        int x = -1;
        int y = -1;

        int ix1 = -1;
        int iy1 = -1;
        int ix2 = -1;
        int iy2 = -1;

        float gridOffset = (squareSize * 0.5f);

        Vector2 siteradius = new Vector2(radius, radius);

        WorldToGridPoint(position - siteradius, out ix1, out iy1);

        WorldToGridPoint(position + siteradius, out ix2, out iy2);

        WorldToGridPoint(position, out x, out y);


        float d = Mathf.Max(Mathf.Abs(x-ix1),Mathf.Abs(x-ix2));

        int px;
        int py;
        int r2 = (int)(d*d); 

        for (int gridX = ix1; gridX <= ix2; gridX++)
        {
            for (int gridY = iy1; gridY <= iy2; gridY++)
            {
                px = gridX-x;
                py = gridY-y;

                px *= px;
                py *= py;

                if (px + py <= r2)
                {

                    int index = GetCellIndex(gridX , gridY);
                    

                    // Cells inside the circle but off the grid give -1 and are skipped.
                    if (index >= 0)
                    {
                        SetCellValue(index, value);
                    }

                }


            }
        }
    }
    /// <summary>
    /// Does nothing while timeScale is 0 or when no affectors are listed. Otherwise it lets each
    /// active affector write into the grid, applies decay, and rebuilds the whole mesh from the
    /// fresh values.
    /// </summary>
    void Update()
    {
        if(Time.timeScale == 0.0f || affectors == null || affectors.Count == 0)
            return;

        bool hadActiveAffector = false;

        foreach(TriGridAffector affector in affectors) 
        {
            // Null or destroyed affectors and inactive ones are skipped and do not count as
            // active.
            if(affector != null && affector.gameObject.activeInHierarchy)
            {
                affector.Render(this); 

                hadActiveAffector = true;
            }
        }

        // Stops before decaying when no affector was active and the older stored sum is already
        // zero.
        if (previousLastCellValueCount == 0 && hadActiveAffector == false) 
            return;

        RemoveValueFromAll(degrade);

        // Both sums must be zero to stop here. The frame in which the sum first reaches zero
        // therefore still rebuilds, producing a mesh with no cells at 1 or more and clearing what
        // was drawn.
        if (lastCellValueCount == 0 && previousLastCellValueCount == 0) 
            return;

        UpdateColorIndices();

        // The lists are reused every frame, so they are cleared before ProcessShapes refills them.
        vertices.Clear();

        meshColors.Clear();

        triangles.Clear();

        ProcessShapes();

        // Clearing first ensures that the new triangle indices are never checked against a shorter
        // vertex array left over from the previous frame.
        mesh.Clear();

        mesh.vertices = vertices.ToArray();
        
        mesh.triangles = triangles.ToArray();

        // Each vertex's color travels as its tangent, with r, g, b and a mapped to x, y, z and w.
        mesh.tangents = meshColors.ToArray();
    }

    /// <summary>
    /// Converts each cell's value into a colorSet index by progress. For example, with maxCellValue
    /// 1000, a value of 250 gives 0.25. A value of zero forces index 0, which GetShapeWithIndex
    /// treats as no shape.
    /// </summary>
    void UpdateColorIndices()
    {
        int index = 0;
        for (int y = 0; y < height - 1; y++) 
        {
            for (int x = 0; x < width - 1; x++) 
            {
                index = GetCellIndex(x, y);

                if(index == -1)
                {
                    Debug.LogError("UpdateColorIndices - Cell Index out of range XY:" + x + "," + y);
                    continue;
                }

                float cellValue = cellValues[index] / maxCellValue;

                int colorIndex = 0;

                if(!Mathf.Approximately(cellValue, 0.0f))
                {
                    colorIndex = colorSet.GetIndexWithProgress(cellValue);
                }

                colorIndices[index] = colorIndex;
            }
        }
    }

    /// <summary>
    /// For each cell whose value is at least 1, picks a shape from the neighbouring color indices
    /// and pushes it in that cell's color. A triangle gets its other half from the first lower
    /// color whose own shape at that cell completes it.
    /// </summary>
    void ProcessShapes()
    {
        int index = 0;
        for (int y = 0; y < height - 1; y++) 
        {
            for (int x = 0; x < width - 1; x++) 
            {
                index = GetCellIndex(x, y);
                // Values below 1 are skipped even when their color index is nonzero.
                if(cellValues[index] < 1.0f)
                    continue;
                
                int colorIndex = colorIndices[index];
                
                TriGridShape shape = GetShapeWithIndex(x, y, colorIndex, false);


                if (shape == TriGridShape.None)
                    continue; 

                PushShape(x, y, shape, colorSet.GetColorWithIndex(colorIndex));


                // FILL TRIANGLE EXTRAS
                if(shape != TriGridShape.Square && colorIndex > 1)
                {
                    // Candidate fillers run from colorIndex-1 down to 2, so index 1 is never used
                    // as a filler. For example, colorIndex 4 tries 3 and then 2.
                    int otherColorIndex = colorIndex - 1; 
                    bool exitFurther = false; 

                    while (otherColorIndex > 1 || exitFurther)
                    {
                        // Because disallowNoShape is true, a cell that would otherwise draw
                        // nothing counts as Triangle_BR here.
                        TriGridShape secondShape = GetShapeWithIndex(x, y, otherColorIndex, true);
                        if (ShapesMakeWhole(shape, secondShape))
                        {
                            PushShape(x, y, GetOppositeShape(shape), colorSet.GetColorWithIndex(otherColorIndex));
                            exitFurther = true; 
                            break;                            
                        }

                        otherColorIndex--;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Classifies a cell by which of its four neighbours have a color index at least as high.
    /// Off-grid neighbours read -1, so they never count. Opposite raised pairs give Square. Top and
    /// right alone give Triangle_TR, and bottom and left alone give Triangle_BL. A raised top, or a
    /// raised left with right and bottom lower, gives Triangle_TL. A raised right or bottom gives
    /// Triangle_BR. No raised neighbour gives None, or Triangle_BR when disallowNoShape is set.
    /// </summary>
    TriGridShape GetShapeWithIndex(int x, int y, int colorIndex, bool disallowNoShape, bool debugLog = false)
    {
        if (colorIndex == 0) 
            return TriGridShape.None;

        int bottomColorIndex = GetColorIndex(x, (y - 1)); 
        int topColorIndex = GetColorIndex(x, (y + 1)); 
        int leftColorIndex = GetColorIndex((x - 1), y); 
        int rightColorIndex = GetColorIndex((x + 1), y);

        bool bottomColorIndexGreaterThan = bottomColorIndex >= colorIndex;
        bool topColorIndexGreaterThan = topColorIndex >= colorIndex;
        bool leftColorIndexGreaterThan = leftColorIndex >= colorIndex;
        bool rightColorIndexGreaterThan = rightColorIndex >= colorIndex;
        

        if (debugLog)
        {
            DORVEZADebug.Log("Shape @ (", x, ",", y, ") Color Index:", colorIndex);

            DORVEZADebug.Log("North:", topColorIndexGreaterThan, " - ", topColorIndex, ">=", colorIndex);

            DORVEZADebug.Log("East :", rightColorIndexGreaterThan, " - ", rightColorIndex, ">=", colorIndex);

            DORVEZADebug.Log("South:", bottomColorIndexGreaterThan, " - ", bottomColorIndex, ">=", colorIndex);

            DORVEZADebug.Log("West :", leftColorIndexGreaterThan, " - ", leftColorIndex, ">=", colorIndex);

        }

        // For example, raised top and bottom give Square, while raised top and left fall through
        // to Triangle_TL.
        if ((topColorIndexGreaterThan && bottomColorIndexGreaterThan) || (rightColorIndexGreaterThan && leftColorIndexGreaterThan))
        {
            return TriGridShape.Square; 
        }
        if (topColorIndexGreaterThan && rightColorIndexGreaterThan && !bottomColorIndexGreaterThan && !leftColorIndexGreaterThan)
        {
            return TriGridShape.Triangle_TR;
        }
        if (!topColorIndexGreaterThan && !rightColorIndexGreaterThan && bottomColorIndexGreaterThan && leftColorIndexGreaterThan)
        {
            return TriGridShape.Triangle_BL;
        }
        if ((!rightColorIndexGreaterThan && !bottomColorIndexGreaterThan && leftColorIndexGreaterThan) || topColorIndexGreaterThan)
        {
            return TriGridShape.Triangle_TL;    
        }

        if(disallowNoShape || rightColorIndexGreaterThan || bottomColorIndexGreaterThan)
        {
            return TriGridShape.Triangle_BR;
        }
        
        return TriGridShape.None; 
    }

    /// <summary>
    /// Depends on the numeric values of TriGridShape: two triangles form a whole cell when their
    /// values add up to 7. A Square on either side always counts as whole.
    /// </summary>
    bool ShapesMakeWhole(TriGridShape shape1, TriGridShape shape2)
    {
        if (shape1 == TriGridShape.Square || shape2 == TriGridShape.Square)
            return true; 

        int shape1int = (int)shape1;
        int shape2int = (int)shape2;

        int neededToMakeFull = 1 + 2 + 4;

        return (shape1int + shape2int) == neededToMakeFull;
    }

    /// <summary>
    /// Returns the triangle covering the other half of the cell. None maps to Square, and Square
    /// falls through to None.
    /// </summary>
    TriGridShape GetOppositeShape(TriGridShape shape)
    {
        switch (shape)
        {
            case TriGridShape.Triangle_TR: 
                return TriGridShape.Triangle_BL;
            case TriGridShape.Triangle_TL:
                return TriGridShape.Triangle_BR;
            case TriGridShape.Triangle_BR:
                return TriGridShape.Triangle_TL;
            case TriGridShape.Triangle_BL:
                return TriGridShape.Triangle_TR;
            case TriGridShape.None:
                return TriGridShape.Square;

        }

        return TriGridShape.None; 
    }


    /// <summary>
    /// Appends one triangle, or two for Square, with three unshared vertices each, all in the given
    /// color. A fully transparent color adds nothing. Every triangle winds clockwise as seen
    /// looking along +z, which Unity renders as a front face.
    /// </summary>
    void PushShape(int x, int y, TriGridShape shape, Color color)
    {
        if(color.a == 0.0f)
            return; 

        // For example, width 5 with squareSize 0.5 puts cell x = 0 between local -0.75 and -0.25.
        float minX = (-0.5f + x - halfWidth + 1)*squareSize;
        float maxX = (0.5f + x - halfWidth + 1)*squareSize;
        float minY = (-0.5f + y - halfHeight + 1)*squareSize;
        float maxY = (0.5f + y - halfHeight + 1)*squareSize;
        
        Vector3 bottomLeft = new Vector3(minX, minY, 0);
        Vector3 bottomRight = new Vector3(maxX, minY, 0);
        Vector3 topLeft = new Vector3(minX, maxY, 0);
        Vector3 topRight = new Vector3(maxX, maxY, 0);

        // The base index for the triangles added below. It advances by 3 so that a Square's second
        // triangle points at its own vertices.
        int vertexCount = vertices.Count;

        //Build shapes

        if (shape == TriGridShape.Square || shape == TriGridShape.Triangle_TL)
        {
            vertices.Add(topLeft);
            vertices.Add(topRight);         
            vertices.Add(bottomLeft);  

            triangles.Add(vertexCount + 0);
            triangles.Add(vertexCount + 1);
            triangles.Add(vertexCount + 2);

            meshColors.Add(color);

            meshColors.Add(color);

            meshColors.Add(color);

            vertexCount += 3;
            
        }
        
        if (shape == TriGridShape.Square || shape == TriGridShape.Triangle_BR)
        {
            vertices.Add(bottomRight);
            vertices.Add(bottomLeft);    
            vertices.Add(topRight);
                        
            triangles.Add(vertexCount + 0);
            triangles.Add(vertexCount + 1);
            triangles.Add(vertexCount + 2);

            meshColors.Add(color);

            meshColors.Add(color);

            meshColors.Add(color);

            vertexCount += 3;
        }

        if(shape == TriGridShape.Triangle_BL)
        {
            vertices.Add(bottomLeft);
            vertices.Add(topLeft);               
            vertices.Add(bottomRight);     

            triangles.Add(vertexCount + 0);               
            triangles.Add(vertexCount + 1);
            triangles.Add(vertexCount + 2);

            meshColors.Add(color);
            
            meshColors.Add(color);
            
            meshColors.Add(color);

            vertexCount += 3;
        }

        if (shape == TriGridShape.Triangle_TR)
        {
            vertices.Add(topRight);   
            vertices.Add(bottomRight);                        
            vertices.Add(topLeft);     

            triangles.Add(vertexCount + 0);
            triangles.Add(vertexCount + 1); 
            triangles.Add(vertexCount + 2);

            meshColors.Add(color);

            meshColors.Add(color);

            meshColors.Add(color);

            vertexCount += 3;        
        }
    }
    
    /// <summary>
    /// Cells are stored row by row, width-1 per row, so with width 5 cell (2, 1) is 1*4+2 = 6. Any
    /// coordinate off the grid gives -1.
    /// </summary>
    int GetCellIndex(int x, int y)
    {
        if (x < 0 || y < 0 || x >= (width-1) || y >= (height-1)) 
            return -1;
        
        return y * (width - 1) + x;
    }

    /// <summary>
    /// Off-grid neighbours return -1, which is lower than any real color index.
    /// </summary>
    int GetColorIndex(int x, int y)
    {
        int cellIndex = GetCellIndex(x, y);

        if (cellIndex >= 0 && cellIndex < colorIndices.Count)
        {
            return colorIndices[cellIndex];
        }

        return -1; 
    }

    /// <summary>
    /// Moves to local space, shifts the origin to the bottom-left point and then moves half a
    /// square back before snapping with DORVEZAMath.RoundTo and dividing by squareSize. For
    /// example, with width 5 and squareSize 0.5, local x -0.7 becomes 0.3 and then 0.05. The
    /// results can lie off the grid, so callers check them.
    /// </summary>
    void WorldToGridPoint(Vector3 worldPosition, out int x, out int y)
    {
        Vector3 point = transform.InverseTransformPoint(worldPosition);

        float pointX = point.x;
        float pointY = point.y;
        
        pointX -= XOffset;
        pointY -= YOffset;
        
        pointX -= squareSize * 0.5f;
        pointY -= squareSize * 0.5f;
        
        float gridPointX = DORVEZAMath.RoundTo(pointX, squareSize) / squareSize;
        float gridPointY = DORVEZAMath.RoundTo(pointY, squareSize) / squareSize;

        x = Mathf.RoundToInt(gridPointX);
        y = Mathf.RoundToInt(gridPointY);
    }

    /// <summary>
    /// Logs the grid coordinates, normalised value, color index and shape of the cell under a world
    /// position, including the neighbour comparisons. Off-grid positions log nothing.
    /// </summary>
    public void LogDataAtPosition(Vector3 position)
    {
        int x = -1;

        int y = -1;

        WorldToGridPoint(position, out x, out y);

        int cellIndex = GetCellIndex(x, y); 

        if (cellIndex >= 0)
        {
            int colorIndex = GetColorIndex(x, y);

            TriGridShape shape = GetShapeWithIndex(x, y, colorIndex, false, true);

            float cellValue = cellValues[cellIndex] / maxCellValue;

            DORVEZADebug.Log("(", x, ",", y, ")[", cellIndex, "=", cellValue, "] color{", colorIndex, "} - ", shape);
        }
    }

    /// <summary>
    /// When debug is on, draws a small cube at every grid point. In play mode it also draws a cube
    /// tinted with the cell's color, one unit along +z, for each cell whose value is nonzero.
    /// </summary>
    void OnDrawGizmos()
    {
        if (debug == false)
            return;

        Gizmos.color = Color.white;

        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                // The cube is half a square, clamped to 0.01–0.1, so squareSize 0.5 gives 0.1.
                Gizmos.DrawCube(transform.position + new Vector3(x * squareSize + XOffset, y * squareSize + YOffset, 0), Vector3.one * Mathf.Clamp(0.5f * squareSize, 0.01f, 0.1f));
            }
        }

        if(Application.isPlaying)
        {
			Gizmos.color = Color.red; 

			int cellIndex = 0;

			for (int y = 0; y < height - 1; y++) 
			{
				for (int x = 0; x < width - 1; x++) 
				{
					cellIndex = (y * (width - 1) + x);

                    float cellValue = cellValues[cellIndex] / maxCellValue;
					if (Mathf.Approximately(cellValue, 0.0f))
						continue;

                    Gizmos.color = colorSet.GetColorWithIndex(colorIndices[cellIndex]);

					Gizmos.DrawCube(transform.position + new Vector3((x + 0.5f) * squareSize + XOffset, (y + 0.5f) * squareSize + YOffset, 0) + Vector3.forward, Vector3.one * squareSize * 0.9f);
				}
			}
        }
    }

    /// <summary>
    /// An added affector writes into the grid on each Update while its GameObject is active in the
    /// hierarchy.
    /// </summary>
    public void AddAffector(TriGridAffector affector)
    {
        affectors.Add(affector);
    }
}
