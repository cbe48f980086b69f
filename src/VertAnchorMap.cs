/*
 * Builds one VertAnchor GameObject per point of a (width+1) by (height+1) vertex grid and binds
 * each mesh vertex to the anchor nearest its planar position. Construction clones the mesh
 * vertices, creates the anchors, then snaps every vertex into place. UpdateMesh later gathers each
 * anchor's position into the clone and assigns it back to the mesh. The axis setting chooses
 * whether z or y is the second grid coordinate.
 */
using UnityEngine;
using System.Collections.Generic;

public class VertAnchorMap
{
	// obligatory reference to the mesh to manage
	private Mesh _mesh;		
	private Vector3[] _vertices;		// local reference to the mesh verts
	
	// grid-mesh properties
	private int _width = 1;
	private int _height = 1;
	private VertMapAxis _axis;			// define the XZ or XY plane
	/// <summary>
	/// Holds the length of mesh.triangles, which has three entries per triangle, and is the upper
	/// bound IsTriangleIndexValid accepts.
	/// </summary>
	private int _triangleCount = -1;
	private float _fWidth = 1.0f, _fHeight = 1.0f;
	private float _invWidth = 1.0f, _invHeight = 1.0f;
	
	// collection of VertAnchors for simulation hooks
	private List<VertAnchor> vertAnchors;
	
	private int[] _indexLookup;
	
	
// (CONSTRUCTOR)
	////////////////////////////////////////////////////////
	
	public VertAnchorMap( Mesh mesh, int width, int height, VertMapAxis axis)
	{
		_mesh = mesh;
		_width = width;
		_height = height;
		_axis = axis;
		
		_fWidth = width;
		_fHeight = height;
		_invWidth = 1f/_fWidth;
		_invHeight = 1f/_fHeight;
		
		// Culling properties
		_triangleCount = mesh.triangles.Length;
		
		// cache some required numbers, verts
		int vCount = (_width+1)*(_height+1);
		
		// Cloned, so anchors can move vertices without touching the mesh until UpdateMesh assigns
		// the array back.
		_vertices = (Vector3[])mesh.vertices.Clone();
		
		_indexLookup = new int[_vertices.Length]; 
		
		vertAnchors = new List<VertAnchor>();
		// One anchor per grid point: a width and height of 10 give 11 × 11 = 121 anchors, each its
		// own GameObject.
		for( int i=0; i<vCount; i++)
		{
			vertAnchors.Add( VertAnchor.Create(i, _vertices, null) );
		}
		
		SetupIndicesLookup(_vertices);
	}
	
	
// PROPERTIES
	
	public int Width{
		get{ return _width; }
	}
	public int Height{
		get{ return _height; }
	}
	public int Length
	{
		get {return (this.vertAnchors!=null)?this.vertAnchors.Count:0; }
	}
	public List<VertAnchor> Anchors{
		get{ return this.vertAnchors; }
	}

	////////////////////////////////////////////////////////


	private void SetupIndicesLookup(Vector3[] verts)
	{
		// v=verts, mi=mapIndex, vi=vertexIndex
		if(verts!=null)
		{
			// cache
			Vector3 v = Vector3.zero;
			float indexX = 0f, indexY = 0f;
			int mapIndex = 0;
			// Each vertex is visited once, so every vertex index is bound to exactly one anchor,
			// while one anchor can collect several.
			for( int vertexIndex=0, i=verts.Length; vertexIndex < i; vertexIndex++)
			{
				v = verts[vertexIndex];
				UpdateVertAnchor(v,vertexIndex);
			}
		}
	}
	
	/// <summary>
	/// Snaps a vertex onto the anchor grid and binds it. The planar coordinates are shifted by
	/// HALF, scaled by twice the grid size, rounded, then scaled by HALF again, and combined with a
	/// row stride of width+1. With width 2, column 1 and row 2 give 2 × 3 + 1 = 7. A vertex outside
	/// the grid span gives an index of (width+1)*(height+1) or more, and the list indexer throws.
	/// </summary>
	void UpdateVertAnchor(Vector3 vertexPosition, int i)
	{
		float vX = vertexPosition.x;
		float vZ = 0f;
		// Any other axis value leaves the second coordinate at 0, so every vertex would fall in
		// row 0.
		if(this._axis == VertMapAxis.XZ) {
			vZ = vertexPosition.z;
		} else if(_axis == VertMapAxis.XY) {
			vZ = vertexPosition.y;
		}
		vX += DORVEZAMath.HALF;
		vZ += DORVEZAMath.HALF;
		vX *= _fWidth*2;
		vZ *= _fHeight*2;
		vX = Mathf.Round(vX) * DORVEZAMath.HALF;
		vZ = Mathf.Round(vZ) * DORVEZAMath.HALF;
		int newMapIndex = Mathf.RoundToInt( (vZ)*(_width+1f) + (vX) );
		
		DORVEZADebug.Log( vX, vZ, newMapIndex );
		
		// update VertAnchor
		vertAnchors[newMapIndex].Position = vertexPosition;
		// The position is overwritten by the latest vertex at that point and the index is
		// appended; the name suffix is also appended once per extra vertex.
		vertAnchors[newMapIndex].AddIndex(i);
		_indexLookup[i] = newMapIndex;
		GameObject go = vertAnchors[newMapIndex].gameObject;	string name = go.name;
		go.name = name+"("+vX+","+vZ+")";
	}
	
	////////////////////////////////////////////////////////
	
	public void UpdateMesh(Mesh mesh = null)
	{
		// UPDATE the VERTS
		if(mesh==null)
		{
			// A null argument falls back to the mesh given at construction.
			mesh = _mesh;
		}
		// UPDATE - apply new vert Y value
		foreach( VertAnchor va in vertAnchors )
		{
			// Each anchor writes its current position into the cloned array, which is then copied
			// into the mesh by the vertices setter; later moves need another UpdateMesh call.
			va.VertUpdate(ref _vertices);
		}
		
		// let the mesh know that it's vertices have changed
		mesh.vertices = _vertices;
	}
	
	////////////////////////////////////////////////////////
	
	/// <summary>
	/// Z plane to XZ plane (XZ to Z) - map to mesh
	/// </summary>
	/// <param name="vertexPosition">Vertex position.</param>
	private int ToIndex( Vector3 vertexPosition )
	{
		float indexX=0f, indexY=0f;
		indexX = vertexPosition.x+DORVEZAMath.HALF;
		if(this._axis == VertMapAxis.XZ) {
			indexY = vertexPosition.z+DORVEZAMath.HALF;
		} else if(_axis == VertMapAxis.XY) {
			indexY = vertexPosition.y+DORVEZAMath.HALF;
		}
		
		// The shifted coordinates pass through DORVEZAMath.FloorTo with the inverse sizes, then are
		// scaled back by width and height and rounded to whole column and row numbers.
		indexX = DORVEZAMath.FloorTo( indexX, _invWidth);
		indexY = DORVEZAMath.FloorTo( indexY, _invHeight);
		indexX *= _fWidth;
		indexY *= _fHeight;
		return ToIndex( Mathf.RoundToInt(indexX), Mathf.RoundToInt(indexY) );
	}
	
	private int ToIndex( DORVEZAPoint xy )
	{
		return ToIndex( xy.x, xy.y );
	}
	
	private int ToIndex( int x, int y )
	{
		// Row stride is width here: width 4, x 2, y 1 give 6, while the float overload below uses
		// width+1 and gives 7 for the same values.
		return y*this._width + x;
	}
	
	private int ToIndex( float x, float y )
	{
		return Mathf.RoundToInt(y*(this._width+1f) + x);
	}
	
	private DORVEZAPoint ToPoint( int index )
	{
		DORVEZAPoint point = new DORVEZAPoint();// => x/y vertex
		ToPoint( index, ref point );	// set new xy reference values
		return point;
	}
	
	private void ToPoint( int index, ref DORVEZAPoint point )
	{
		// Reverses the stride-width index: index 6 with width 4 gives x 2 and y 1. The integer
		// division already truncates before Floor, and a width of 0 throws on the modulo.
		point.x = index%_width;
		point.y = (int)Mathf.Floor(index/_width);
	}
	
	public int GetMapIndexWithVertexIndex(int vertexIndex)
	{
		// Reads the per-vertex lookup sized to the mesh vertex count; a vertex index outside that
		// range throws.
		return this._indexLookup[vertexIndex];
	}
	/// <summary>
	/// Not implemented; always returns -1.
	/// </summary>
	/// <returns>The vertex index with map index.</returns>
	/// <param name="vertexIndex">Vertex index.</param>
	public int GetVertexIndexWithMapIndex(int vertexIndex)
	{
		return (-1);
	}
	
	public List<int> GetIndicesWithTriangleIndex(int triangleIndex)
	{
		// An out-of-range index throws from IsTriangleIndexValid instead of returning false, so
		// callers see an exception rather than null.
		if(IsTriangleIndexValid(triangleIndex)) {
			List<int> newIndices = new List<int>();
			GetIndicesWithTriangleIndex(triangleIndex, ref newIndices);
			return newIndices;
		}
		return null;
	}
	
	public void GetIndicesWithTriangleIndex(int triangleIndex, ref List<int> indices)
	{
		int vertexIndex = triangleIndex*3;
		for(int i=vertexIndex+3; vertexIndex<i; vertexIndex++)
		{
		}
	}
	
	public void GetIndicesWithIndex(int vertIndex, ref List<int> indices)
	{
		
	}
	
	/// <summary>
	/// Gets the anchor with index.
	/// </summary>
	/// <returns>The anchor with index.</returns>
	/// <param name="index">Index.</param>
	public VertAnchor GetAnchorWithIndex(int index)
	{
		// The index must lie in 0 to Length-1; any other value throws from the list indexer.
		return this.vertAnchors[index];
	}
	
	private bool IsTriangleIndexValid(int triangleIndex)
	{
		// Accepts 0 up to _triangleCount-1, and throws for anything else.
		if( triangleIndex>=0 && triangleIndex<this._triangleCount){
			return true; 
		}
		throw new System.IndexOutOfRangeException("Triangle index is out of range");
	}
}
