/*
 * Uses the same grid snapping as VertAnchorMap, but binds vertices to plain VertAnchorNGO objects,
 * so no GameObjects, positions or names are created. Each anchor records only the vertex indices
 * at its grid point. A height is then carried by the anchor's Y and pushed out through
 * VertAnchorNGO.UpdateVertices or UpdateBufferArray. Construction clones the mesh vertices,
 * creates the (width+1)*(height+1) anchors, then visits every vertex once to bind it.
 */
using UnityEngine;
using System.Collections.Generic;

public class VertAnchorMapNGO
{
	// obligatory reference to the mesh to manage
	private Mesh _mesh;		
	private Vector3[] _vertices;		// local reference to the mesh verts
	
	// grid-mesh properties
	private int _width = 1;
	private int _height = 1;
	private VertMapAxis _axis;			// define the XZ or XY plane
	private int _triangleCount = -1;
	private float _fWidth = 1.0f, _fHeight = 1.0f;
	private float _invWidth = 1.0f, _invHeight = 1.0f;
	
	// collection of VertAnchorNGOs for simulation hooks
	private List<VertAnchorNGO> vertAnchors;
	
	private int[] _indexLookup;
	
	
// (CONSTRUCTOR)
	////////////////////////////////////////////////////////
	
	public VertAnchorMapNGO( Mesh mesh, int width, int height, VertMapAxis axis)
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
		
		// The snapping reads from this clone, so the mesh itself is never modified here.
		_vertices = (Vector3[])mesh.vertices.Clone();
		
		_indexLookup = new int[_vertices.Length]; 
		
		vertAnchors = new List<VertAnchorNGO>();
		// With width 3 and height 2, the grid gives 4 × 3 = 12 anchors.
		for( int i=0; i<vCount; i++)
		{
			vertAnchors.Add( VertAnchorNGO.Create(i, _vertices, null) );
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
	public List<VertAnchorNGO> Anchors{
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
			for( int vertexIndex=0, i=verts.Length; vertexIndex < i; vertexIndex++)
			{
				v = verts[vertexIndex];
				UpdateVertAnchor(v,vertexIndex);
			}
		}
	}
	
	/// <summary>
	/// Shifts the planar coordinates by HALF, scales them by twice the grid size, rounds, and
	/// scales by HALF again, then combines them with a row stride of width+1. With width 3, column
	/// 2 and row 1 give 1 × 4 + 2 = 6.
	/// </summary>
	void UpdateVertAnchor(Vector3 vertexPosition, int i)
	{
		float vX = vertexPosition.x;
		float vZ = 0f;
		// The axis decides whether z or y is the second grid coordinate; any other value leaves it
		// 0.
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
		
		// update VertAnchorNGO
		vertAnchors[newMapIndex].AddIndex(i);
		_indexLookup[i] = newMapIndex;
	}
	
	////////////////////////////////////////////////////////
	
	public void UpdateBufferArray(float[] bufferArray)
	{
		foreach( VertAnchorNGO va in vertAnchors )
		{
		}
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
		// Row stride is width, unlike the width+1 stride used to build the anchor list.
		return y*this._width + x;
	}
	
	private int ToIndex( float x, float y )
	{
		// With width 3, x 2 and y 1, this gives round(1 × 4 + 2) = 6.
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
		// Index 7 with width 3 gives x 1 and y 2; a width of 0 throws on the modulo.
		point.x = index%_width;
		point.y = (int)Mathf.Floor(index/_width);
	}
	
	public int GetMapIndexWithVertexIndex(int vertexIndex)
	{
		// Reads the per-vertex lookup sized to the mesh vertex count; an index outside it throws.
		return this._indexLookup[vertexIndex];
	}
	
	public List<int> GetIndicesWithTriangleIndex(int triangleIndex)
	{
		// An invalid index throws rather than returning false, so the null return is not reached
		// for bad input.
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
	/// Gets the VertAnchorNGO with index.
	/// </summary>
	/// <returns>The VertAnchorNGOwith index.</returns>
	/// <param name="index">Index.</param>
	public VertAnchorNGO GetAnchorWithIndex(int index)
	{
		// The index must be between 0 and Length-1, otherwise the list indexer throws.
		return this.vertAnchors[index];
	}
	
	private bool IsTriangleIndexValid(int triangleIndex)
	{
		if( triangleIndex>=0 && triangleIndex<this._triangleCount){
			return true; 
		}
		throw new System.IndexOutOfRangeException("Triangle index is out of range");
	}
}
