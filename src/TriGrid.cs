/*
 * Accumulates per-cell values on a grid of width by height points, which holds (width-1) by
 * (height-1) cells, and turns them into a flat coloured mesh of squares and half-square triangles.
 * Each Update lets active affectors write into the grid through the AddValue and SetValue
 * overloads, subtracts degrade from every cell, maps each cell's share of maxCellValue to a colour
 * index from colorSet, then rebuilds vertices, triangles and colours from scratch. World positions
 * reach cells through the BoxCollider2D overlap test and WorldToGridPoint. Start must run before
 * any value is written, because it creates the lists and sizes the collider.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(BoxCollider2D))]
public class TriGrid : MeshController, ITriGridAffectorCanvas {

	/// <summary>
	/// Turns the gizmo drawing in OnDrawGizmos on or off.
	/// </summary>
	public bool debug;

	public List<TriGridAffector> affectors = new List<TriGridAffector>();

	/// <summary>
	/// vertices, triangles and meshColors are refilled every rebuild. cellValues and colorIndices
	/// are parallel lists indexed by GetCellIndex.
	/// </summary>
	private List<Vector3> vertices;
	private List<int> triangles;
	private List<Color> meshColors;
	private List<float> cellValues;
	private List<int> colorIndices;

	/// <summary>
	/// These count grid points, so a width of 1 yields no cells at all.
	/// </summary>
	public int width = 1, height = 1;
	private int halfWidth = 1, halfHeight = 1;
	public float squareSize = 0.5f;

	/// <summary>
	/// Caps every cell value and divides it to get the 0..1 progress used for colour lookup.
	/// </summary>
	public float maxCellValue = 1000;
	public float MaxCellValue {
		get {
			return maxCellValue;
		}
	}

	/// <summary>
	/// Scales only the TriGridPoint overloads. Raw position overloads use their value unchanged.
	/// </summary>
	public float valueModifier = 1;
	/// <summary>
	/// Subtracted from every cell once per Update. It is a per-frame amount that is not scaled by
	/// deltaTime.
	/// </summary>
	public float degrade = 20;

	private BoxCollider2D boxCollider2D;

	public WeightedColorSet colorSet;

	/// <summary>
	/// Centres the grid on the transform. With width 5 and squareSize 0.5 this gives -1, so points
	/// sit at -1, -0.5, 0, 0.5 and 1.
	/// </summary>
	private float XOffset {
		get {
			return (width - 1) * squareSize * -0.5f;
		}
	}

	private float YOffset {
		get {
			return (height - 1) * squareSize * -0.5f;
		}
	}

	void Start () {
		halfWidth = width / 2;
		halfHeight = height / 2;
		colorSet.Setup();
		boxCollider2D = GetComponent<BoxCollider2D>();
		// Spans from the first to the last grid point, which also limits which positions the
		// Vector2 overloads accept.
		boxCollider2D.size = new Vector2(
			(width - 1) * squareSize,
			(height - 1) * squareSize	
			);
		// Hints that the mesh will be rewritten often, as Update rebuilds it.
		mesh.MarkDynamic();
		vertices = new List<Vector3>();
		meshColors = new List<Color>();
		triangles = new List<int>();
		cellValues = new List<float>();
		colorIndices = new List<int>();
		// Width 5 and height 4 give 12 cells. Each cell starts at value 0 and colour index -1.
		int numCells = (width - 1) * (height - 1);
		for (int i = 0; i < numCells; i++) {
			cellValues.Add(0);
			colorIndices.Add(-1);
		}
	}

	/// <summary>
	/// Each overload narrows its input one step: point to world vector, then to Vector2, then to
	/// four rounded positions, then to a cell index.
	/// </summary>
	public void AddValue (TriGridPoint point) {
		AddValue(point.Position, point.Value * valueModifier);
	}

	public void AddValue (TriGridPoint point, Vector2 offset) {
		AddValue(point.Position + offset, point.Value * valueModifier);
	}

	public void AddValue (Vector3 worldPosition, float value = 0) {
		AddValue((Vector2)worldPosition, value);
	}

	/// <summary>
	/// Positions outside the collider are ignored. The four offsets use halfSquare in cell units,
	/// so with squareSize 0.5 and cell 3, both 2.75 and 3.25 round back to 3, and the same cell
	/// receives the value four times.
	/// </summary>
	public void AddValue (Vector2 position, float value = 0) {
		if (boxCollider2D.OverlapPoint(position)) {
			int gridX = -1, gridY = -1;
			float halfSquare = squareSize * 0.5f;
			WorldToGridPoint(position, out gridX, out gridY);
			AddValue(gridX - halfSquare, gridY - halfSquare, value);
			AddValue(gridX + halfSquare, gridY - halfSquare, value);
			AddValue(gridX + halfSquare, gridY + halfSquare, value);
			AddValue(gridX - halfSquare, gridY + halfSquare, value);
		}
	}

	public void AddValue (float x, float y, float value = 0) {
		// Clamping allows up to width and height. Those edge values fail GetCellIndex and are
		// ignored by AddCellValue.
		int gridX = Mathf.Clamp(Mathf.RoundToInt(x), 0, width);
		int gridY = Mathf.Clamp(Mathf.RoundToInt(y), 0, height);
		AddValue(gridX, gridY, value);
	}

	public void AddValue (int x, int y, float value) {
		AddCellValue(GetCellIndex(x, y), value);
	}

	/// <summary>
	/// Subtracts value from every cell and sums the truncated results, so cells below 1 count as
	/// empty.
	/// </summary>
	void RemoveValueFromAll (float value) {
		previousLastCellValueCount = lastCellValueCount;
		lastCellValueCount = 0;
		for (int i = 0, l = cellValues.Count; i < l; i++) {
			AddCellValue(i, -value);
			lastCellValueCount += (int) cellValues[i];
		}
	}

	/// <summary>
	/// Together these let Update skip work once the grid has been empty for two frames in a row.
	/// </summary>
	private int lastCellValueCount;
	private int previousLastCellValueCount;

	void AddCellValue (int cellIndex, float newValue) {
		if (cellIndex >= 0 && cellIndex < cellValues.Count) {
			SetCellValue(cellIndex, cellValues[cellIndex] + newValue);
		}
	}

	void SetCellValue (int cellIndex, float newValue) {
		if (cellIndex >= 0 && cellIndex < cellValues.Count) {
			// Clamping keeps values in 0..maxCellValue, so degrade can never push a cell below
			// zero.
			cellValues[cellIndex] = Mathf.Clamp(newValue, 0, maxCellValue);
		}
	}

	/// <summary>
	/// These mirror the AddValue overloads but overwrite cells instead of adding.
	/// </summary>
	public void SetValue (TriGridPoint point) {
		SetValue(point.Position, point.Value * valueModifier);
	}
	
	public void SetValue (TriGridPoint point, Vector2 offset) {
		SetValue(point.Position + offset, point.Value * valueModifier);
	}
	
	public void SetValue (Vector3 worldPosition, float value = 0) {
		SetValue((Vector2)worldPosition, value);
	}
	
	public void SetValue (Vector2 position, float value = 0) {
		if (boxCollider2D.OverlapPoint(position)) {
			int gridX = -1, gridY = -1;
			float halfSquare = squareSize * 0.5f;
			WorldToGridPoint(position, out gridX, out gridY);
			SetValue(gridX - halfSquare, gridY - halfSquare, value);
			SetValue(gridX + halfSquare, gridY - halfSquare, value);
			SetValue(gridX + halfSquare, gridY + halfSquare, value);
			SetValue(gridX - halfSquare, gridY + halfSquare, value);
		}
	}
	
	public void SetValue (float x, float y, float value = 0) {
		int gridX = Mathf.Clamp(Mathf.RoundToInt(x), 0, width);
		int gridY = Mathf.Clamp(Mathf.RoundToInt(y), 0, height);
		SetValue(gridX, gridY, value);
	}
	
	public void SetValue (int x, int y, float value) {
		SetCellValue(GetCellIndex(x, y), value);
	}

	/// <summary>
	/// The circle test works in cell units: the radius becomes the larger x distance from the
	/// centre cell to the range ends. For a range of 2..6 around centre 4, maxDistance is 4, so
	/// (5,5) passes with 1+1 and (6,5) fails with 4+1. Cells outside the grid return -1 and are
	/// skipped.
	/// </summary>
	public void SetValuesInRadius (Vector2 position, float radius, float value) {
		int gridX = -1, gridY = -1,
			minGridX = -1, minGridY = -1,
			maxGridX = -1, maxGridY = -1,
			centerX = -1, centerY = -1;
		float halfSquare = squareSize * 0.5f;
		Vector2 offset = new Vector2(radius, radius);
		
		WorldToGridPoint(position - offset, out minGridX, out minGridY);
		WorldToGridPoint(position + offset, out maxGridX, out maxGridY);
		WorldToGridPoint(position, out centerX, out centerY);

		float distance = Mathf.Max(Mathf.Abs(centerX-minGridX), Mathf.Abs(centerX-maxGridX));
		int distX, distY;
		int maxDistance = (int) (distance * distance);
		
		for (gridX = minGridX; gridX <= maxGridX; gridX++) {
			for (gridY = minGridY; gridY <= maxGridY; gridY++) {
				distX = gridX - centerX;
				distY = gridY - centerY;
				distX = distX * distX;
				distY = distY * distY;
				if (distX + distY <= maxDistance) {
					int index = GetCellIndex(gridX, gridY);
					if (index >= 0) {
						SetCellValue(index, value);
					}
				}
			}
		}
	}

	void Update () {
		// A timeScale of 0 freezes the grid, and so does an empty affector list.
		if (Time.timeScale == 0 || affectors == null || affectors.Count == 0) {
			return;
		}
		bool hasAffectors = false;
		// Affectors receive this grid as their canvas and write values during Render. Null and
		// inactive affectors are skipped.
		foreach (TriGridAffector affector in affectors) {
			if (affector != null && affector.gameObject.activeInHierarchy) {
				affector.Render(this);
				hasAffectors = true;
			}
		}
		// Skips degrading when nothing is active and the grid was already empty.
		if (previousLastCellValueCount == 0 && !hasAffectors) {
			return;
		}
		RemoveValueFromAll(degrade);
		// The frame on which the grid becomes empty still rebuilds, which clears the mesh. After
		// that, rebuilds stop.
		if (lastCellValueCount == 0 && previousLastCellValueCount == 0) {
			return;
		}
		// Colour indices must be current before ProcessShapes, which reads each cell's neighbours.
		UpdateColorIndices();
		vertices.Clear();
		meshColors.Clear();
		triangles.Clear();
		ProcessShapes();
		// Clearing first stops old triangle indices from referring to vertices that the new,
		// possibly shorter, array lacks.
		mesh.Clear();
		mesh.vertices = vertices.ToArray();
		mesh.triangles = triangles.ToArray();
		mesh.colors = meshColors.ToArray();
	}

	/// <summary>
	/// Empty cells get index 0, which GetShapeWithIndex turns into no shape. Other cells get the
	/// colorSet index for their progress.
	/// </summary>
	void UpdateColorIndices() {
		int cellIndex = 0;
		for (int y = 0; y < height - 1; y++) {
			for (int x = 0; x < width - 1; x++) {
				cellIndex = GetCellIndex(x, y);
				if (cellIndex == -1) {
					Debug.LogError("UpdateColorIndices - Cell Index out of range XY:" + x + "," + y);
					continue;
				}
				float progress = cellValues[cellIndex] / maxCellValue;
				int colorIndex = 0;
				if (!Mathf.Approximately(progress, 0)) {
					colorIndex = colorSet.GetIndexWithProgress(progress);
				}
				colorIndices[cellIndex] = colorIndex;
			}
		}
	}

	void ProcessShapes() {
		int cellIndex = 0;
		for (int y = 0; y < height - 1; y++) {
			for (int x = 0; x < width - 1; x++) {
				cellIndex = GetCellIndex(x, y);
				// Cells holding less than 1 draw nothing, even when their colour index is above 0.
				if (cellValues[cellIndex] < 1) {
					continue;
				}
				int colorIndex = colorIndices[cellIndex];
				
				TriGridShape shape = GetShapeWithIndex(x, y, colorIndex, false);
				if (shape == TriGridShape.None) {
					continue;
				}
				
				PushShape(x, y, shape, colorSet.GetColorWithIndex(colorIndex));
				
				// If we added a triangle, we should fill in the rest with a smaller connected square
				if (shape != TriGridShape.Square && colorIndex > 1) {

					// Try to find an alpha where the matching triangle makes the shape a whole
					int nextColorIndex = colorIndex - 1;
					// Searches colour indices downward from one below the cell's own to 2. The
					// first index whose shape completes this triangle gets the opposite triangle
					// drawn in its colour.
					bool found = false;
					while (nextColorIndex > 1 || found) {
						TriGridShape nextShape = GetShapeWithIndex(x, y, nextColorIndex, true);
						if (ShapesMakeWhole(shape, nextShape)) {
							PushShape(x, y, GetOppositeShape(shape), colorSet.GetColorWithIndex(nextColorIndex));
							found = true;
							break;
						}
						nextColorIndex--;
					}
				}
			}
		}

	}

	/// <summary>
	/// A neighbour matches when its index is at least colorIndex. Cells outside the grid return -1
	/// and never match. Rules apply in order: an opposite matched pair gives Square, top and right
	/// alone give TR, and bottom and left alone give BL. Then left alone or any top match gives TL,
	/// and right or bottom gives BR. With no match the result is None, or BR when disallowNoShape
	/// is set.
	/// </summary>
	TriGridShape GetShapeWithIndex(int x, int y, int colorIndex, bool disallowNoShape, bool debugLog = false) {
		if (colorIndex == 0) {
			return TriGridShape.None;
		}
		int bottomIndex = GetColorIndex(x, y - 1);
		int topIndex = GetColorIndex(x, y + 1);
		int leftIndex = GetColorIndex(x - 1, y);
		int rightIndex = GetColorIndex(x + 1, y);

		bool bottomColorMatched = bottomIndex >= colorIndex; // Bottom Middle
		bool topColorMatched = topIndex >= colorIndex; // Top Middle
		bool leftColorMatched = leftIndex >= colorIndex; // Left Middle
		bool rightColorMatched = rightIndex >= colorIndex; // Right Middle
		if (debugLog) {
			DORVEZADebug.Log("Shape @ (", x, ",", y, ") Color Index:", colorIndex);
			DORVEZADebug.Log("North:", topColorMatched, " - ", topIndex, ">=", colorIndex);
			DORVEZADebug.Log("East :", rightColorMatched, " - ", rightIndex, ">=", colorIndex);
			DORVEZADebug.Log("South:", bottomColorMatched, " - ", bottomIndex, ">=", colorIndex);
			DORVEZADebug.Log("West :", leftColorMatched, " - ", leftIndex, ">=", colorIndex);
		}

		if ((topColorMatched && bottomColorMatched) || (rightColorMatched && leftColorMatched)) {
			return TriGridShape.Square;
		}

		if (topColorMatched && rightColorMatched && !bottomColorMatched && !leftColorMatched) {
			return TriGridShape.Triangle_TR;
		}

		if (!topColorMatched && !rightColorMatched && bottomColorMatched && leftColorMatched) {
			return TriGridShape.Triangle_BL;
		}

		if ((!rightColorMatched && !bottomColorMatched && leftColorMatched) || topColorMatched) {
			return TriGridShape.Triangle_TL;
		}

		if (disallowNoShape || rightColorMatched || bottomColorMatched) {
			return TriGridShape.Triangle_BR;
		}
		return TriGridShape.None;
	}

	/// <summary>
	/// Compares the enum's underlying values: a pair is whole when they add to 7, and any pair that
	/// includes Square always counts.
	/// </summary>
	bool ShapesMakeWhole(TriGridShape shape1, TriGridShape shape2) {
		if (shape1 == TriGridShape.Square || shape2 == TriGridShape.Square) {
			return true;
		}
		int shapeValue1 = (int) shape1;
		int shapeValue2 = (int) shape2;
		const int wholeValue = 7;
		return shapeValue1 + shapeValue2 == wholeValue;
	}

	/// <summary>
	/// Each triangle maps to its diagonal complement, and None and Square map to each other.
	/// </summary>
	TriGridShape GetOppositeShape(TriGridShape shape) {
		switch (shape) {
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
		case TriGridShape.Square:
		default:
			return TriGridShape.None;
		}
	}

	void PushShape(int x, int y, TriGridShape shape, Color color) {
		// Fully transparent colours add no geometry.
		if (color.a == 0) {
			return;
		}
		// With halfWidth 2 and squareSize 0.5, column 0 spans -0.75 to -0.25.
		float minX = (-0.5f + x - halfWidth + 1) * squareSize;
		float maxX = (+0.5f + x - halfWidth + 1) * squareSize;
		float minY = (-0.5f + y - halfHeight + 1) * squareSize;
		float maxY = (+0.5f + y - halfHeight + 1) * squareSize;
		// Find the vertices for each shape
		Vector3 bottomLeftPoint = new Vector3(minX, minY, 0);
		Vector3 bottomRightPoint = new Vector3(maxX, minY, 0);
		Vector3 topLeftPoint = new Vector3(minX, maxY, 0);
		Vector3 topRightPoint = new Vector3(maxX, maxY, 0);

		// Each triangle adds three vertices of its own in the same colour, listed clockwise as
		// seen from negative z, the side Unity renders as the front. Square emits the TL and BR
		// halves.
		int vertexCount = vertices.Count;
		if (shape == TriGridShape.Square || shape == TriGridShape.Triangle_TL) {
			vertices.Add(topLeftPoint);
			vertices.Add(topRightPoint);
			vertices.Add(bottomLeftPoint);
			triangles.Add(vertexCount);
			triangles.Add(vertexCount+1);
			triangles.Add(vertexCount+2);
			meshColors.Add(color);
			meshColors.Add(color);
			meshColors.Add(color);
			vertexCount += 3;
		}
		if (shape == TriGridShape.Square || shape == TriGridShape.Triangle_BR) {
			vertices.Add(bottomRightPoint);
			vertices.Add(bottomLeftPoint);
			vertices.Add(topRightPoint);
			triangles.Add(vertexCount);
			triangles.Add(vertexCount+1);
			triangles.Add(vertexCount+2);
			meshColors.Add(color);
			meshColors.Add(color);
			meshColors.Add(color);
			vertexCount += 3;
		}
		if (shape == TriGridShape.Triangle_BL) {
			vertices.Add(bottomLeftPoint);
			vertices.Add(topLeftPoint);
			vertices.Add(bottomRightPoint);
			triangles.Add(vertexCount);
			triangles.Add(vertexCount+1);
			triangles.Add(vertexCount+2);
			meshColors.Add(color);
			meshColors.Add(color);
			meshColors.Add(color);
			vertexCount += 3;
		}
		if (shape == TriGridShape.Triangle_TR) {
			vertices.Add(topRightPoint);
			vertices.Add(bottomRightPoint);
			vertices.Add(topLeftPoint);
			triangles.Add(vertexCount);
			triangles.Add(vertexCount+1);
			triangles.Add(vertexCount+2);
			meshColors.Add(color);
			meshColors.Add(color);
			meshColors.Add(color);
			vertexCount += 3;
		}
	}

	/// <summary>
	/// Row-major over cells: width 5 gives 4 cells per row, so (2,1) is 6. Any coordinate outside
	/// the cells returns -1.
	/// </summary>
	int GetCellIndex(int x, int y) {
		if (x < 0
		    || y < 0
		    || x >= width - 1
		    || y >= height - 1)
		{
			return -1;
		}
		return y * (width - 1) + x;
	}

	/// <summary>
	/// Returns -1 off the grid, which sits below every real colour index, so edge neighbours never
	/// match.
	/// </summary>
	int GetColorIndex(int x, int y) {
		int cellIndex = GetCellIndex(x, y);
		if (cellIndex >= 0 && cellIndex < colorIndices.Count) {
			return colorIndices[cellIndex];
		}
		return -1;
	}

	/// <summary>
	/// Moves the point into local space and removes the grid offset and half a square, then snaps
	/// with DORVEZAMath.RoundTo and divides by squareSize before rounding to ints. Results may fall
	/// outside the grid, which GetCellIndex reports as -1.
	/// </summary>
	void WorldToGridPoint(Vector3 worldPosition, out int x, out int y) {
		Vector2 point = transform.InverseTransformPoint(worldPosition);
		float floatX = point.x, floatY = point.y;
		
		floatX -= XOffset;
		floatY -= YOffset;

		floatX -= squareSize * 0.5f;
		floatY -= squareSize * 0.5f;

		float saneFloatX = DORVEZAMath.RoundTo(floatX, squareSize) / squareSize;
		float saneFloatY = DORVEZAMath.RoundTo(floatY, squareSize) / squareSize;

		x = Mathf.RoundToInt(saneFloatX);
		y = Mathf.RoundToInt(saneFloatY);
	}

	/// <summary>
	/// Logs one cell's coordinates, index, progress and colour index, and runs the shape rules with
	/// their step-by-step logging turned on.
	/// </summary>
	public void LogDataAtPosition(Vector3 position) {
		int x = -1, y = -1;
		WorldToGridPoint(position, out x, out y);
		int cellIndex = GetCellIndex(x, y);
		if (cellIndex > 0) {
			int colorIndex = GetColorIndex(x, y);
			TriGridShape shape = GetShapeWithIndex(x, y, colorIndex, false, true);
			float value = cellValues[cellIndex] / maxCellValue;
			DORVEZADebug.Log("(", x, ",", y, ")[", cellIndex, "=", value, "] color{", colorIndex, "} - ", shape);
		}
	}

	void OnDrawGizmos () {
		if (!debug) {
			return;
		}
		Gizmos.color = Color.white;
		// Marks every grid point with a small white cube, sized from half a square and clamped to
		// 0.01..0.1.
		for (int x = 0; x < width; x++) {
			for (int y = 0; y < height; y++) {
				Gizmos.DrawCube(
					transform.position + new Vector3(x * squareSize + XOffset, y * squareSize + YOffset, 0.0f),
					Vector3.one * Mathf.Clamp(0.5f * squareSize, 0.01f, 0.1f)
					);
			}
		}
		// In play mode, draws a cube in each non-empty cell's colour, offset one unit along z.
		if (Application.isPlaying) {
			Gizmos.color = Color.red;
			int cellIndex = 0;
			for (int y = 0; y < height - 1; y++) {
				for (int x = 0; x < width - 1; x++) {
					cellIndex = y * (width - 1) + x;
					
					float progress = cellValues[cellIndex] / maxCellValue;
					if (Mathf.Approximately(progress, 0)) {
						continue;
					}
					
					Gizmos.color = colorSet.GetColorWithIndex(colorIndices[cellIndex]);
					Gizmos.DrawCube(
						transform.position + new Vector3((x + 0.5f) * squareSize + XOffset, (y + 0.5f) * squareSize + YOffset, 0.0f)
						+ Vector3.forward,
						Vector3.one * squareSize * 0.9f
						);
				}
			}
		}
	}

	/// <summary>
	/// Appends without checking for duplicates, so the same affector added twice renders twice per
	/// Update.
	/// </summary>
	public void AddAffector (TriGridAffector affector) {
		affectors.Add(affector);
	}
}
