/*
 * Ties a set of mesh vertex indices to a scene GameObject, and that object's transform position
 * becomes the target for all of those vertices. Create spawns the object and keeps a reference to
 * a vertex array, and AddIndex or SetIndices bind the indices. VertUpdate copies the position into
 * a caller's array, while Update writes it into the stored array each frame when liveUpdate is on.
 * The world position is written unchanged, so it is treated as a mesh-local coordinate.
 */
using UnityEngine;
using System.Collections.Generic;

public class VertAnchor : MonoBehaviour 
{
	public bool liveUpdate;
	
	private float y;
	private Vector3[] vertices;
	private List<int> indices = new List<int>();
	private int vertIndex = -1;
	
	private int Count{
		get{ return (indices!=null)?indices.Count:0; }
	}

	public Vector3 Position{
		get{ return transform.position; }
		set{ transform.position = value; }
	}

	public int Index
	{
		get { return vertIndex; }
		}
		
	public float Y
	{
		get { return Position.y; }
		// Only the height changes; x and z are read back from the transform, so Y and Position
		// stay in step.
		set { y = value; Position = new Vector3(Position.x, y, Position.z); }
	}
	
	public static VertAnchor Create( int vertexIndex, Vector3[] vertexArray, List<int> vertIndices = null)
	{
		// create gameobject
		GameObject go = new GameObject("VertAnchor "+vertexIndex);
		
		VertAnchor va = go.AddComponent<VertAnchor>();
		va.vertIndex = vertexIndex;
		// The array is kept by reference, not copied, so live updates land directly in the
		// caller's array.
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
			// update the mesh vertices
			foreach (int index in indices )
			{
				// Every bound index gets the same point, so duplicate vertices at one grid
				// location move together.
				verts[index] = Position;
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
	
	public void SetPosition( Vector3 newPosition)
	{
		Position = newPosition;
	}
	
	void OnDrawGizmos()
	{
		// draw cube
		Gizmos.color = (Count > 0)?Color.white:Color.red;
		Gizmos.DrawCube(Position, Vector3.one * 0.02f);
	}
	
	void OnDrawGizmosSelected()
	{
		Gizmos.color = (Count > 0)?Color.magenta:Color.red;
		// Size grows with the number of bound vertices: three indices give a 0.06 cube, while none
		// or one give 0.02.
		Gizmos.DrawCube(Position, Vector3.one * 0.02f*Mathf.Max(1,Count));
		}
		
		void Update()
	{
		if(liveUpdate)
		{
			if( vertices !=null )
			{
				UpdateVertices();
			}
		}
	}
	
	void UpdateVertices()
	{
		// update the mesh vertices
		foreach (int index in indices )
		{
			vertices[index] = Position;
		}
	}
}
