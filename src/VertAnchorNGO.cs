/*
 * Plain record of the mesh vertex indices that share one grid point, plus a height Y.
 * UpdateVertices and UpdateBufferArray push Y into a vertex array or a per-vertex float buffer at
 * those indices.
 */
using UnityEngine;
using System.Collections.Generic;

public class VertAnchorNGO
{
	public bool liveUpdate;
	
	private float y;
	private Vector3[] vertices;
	private List<int> indices = new List<int>();
	private int vertIndex = -1;
	
	public VertAnchorNGO( int vertexIndex )
	{
		this.vertIndex = vertexIndex;
	}
	
	private int Count{
		get{ return (indices!=null)?indices.Count:0; }
	}

	public int Index
	{
		get { return vertIndex; }
		}
		
	public float Y
	{
		get { return y; }
		// Only stores the value; nothing moves until UpdateVertices or UpdateBufferArray runs.
		set { y = value; }
	}
	
	public static VertAnchorNGO Create( int vertexIndex, Vector3[] vertexArray, List<int> vertIndices = null)
	{
		VertAnchorNGO va = new VertAnchorNGO(vertexIndex);
		va.vertIndex = vertexIndex;
		va.vertices = vertexArray;
		
		if( vertIndices !=null ){
			va.SetIndices(vertIndices);
		}
		return va;
	}
	
	public void VertUpdate(ref Vector3[] verts)
	{
		if( Count>0 )
		{
			foreach (int index in indices )
			{
			}
		}
	}
	
	public void SetIndices(List<int> newIndices)
	{
		if( newIndices !=null ){
		indices.Clear();
		indices.AddRange(newIndices);
		}
		}
		
	public void AddIndex(int newIndex)
	{
		indices.Add(newIndex);
	}

	public void UpdateVertices(ref Vector3[] verts)
	{
		for( int i=0; i<indices.Count; i++)
		{
			// Only the y component changes; x and z keep whatever the array already holds.
			verts[indices[i]].y = Y;
		}
	}
	
	public void UpdateBufferArray(ref float[] bufferArray)
	{
		for( int i=0; i<indices.Count; i++)
		{
			// The buffer is indexed by vertex index, so it needs at least as many entries as the
			// largest bound index plus one.
			bufferArray[indices[i]] = Y;
		}
	}
}
