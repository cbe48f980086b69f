/*
 * At Start, maps a circular patch of a cols by rows grid onto mesh vertices. Every frame it
 * redraws the mesh from the original vertices, adding a small random Z jitter to the mapped
 * vertices, then recomputes normals. Buffer pairs go to ProcessRipples in alternating order as
 * bufferSwap flips each frame. Splashes write splashForce into a 3x3 block of buffer1, limited to
 * cells inside the circle.
 */
using UnityEngine;

public class BSLiquidCircle : MonoBehaviour
{
	private int[] buffer1;
	private int[] buffer2;
	private int[] vertexIndices;
	
	private Mesh mesh;
	private Vector3[] vertices;
	private Vector3[] newVertices;
	private int gridSize;
	private float radiusSqr;
	
	public float dampner = 0.999f;
	public float maxWaveHeight = 2f;
	public int splashForce = 1000;

	public int cols = 50;
	public int rows = 50;
	private float radius = 25f;

	private bool bufferSwap = true;

	// Use this for initialization
	void Start () 
	{
		gridSize = cols * rows;
		radiusSqr = radius * radius;
		
		MeshFilter meshFilter = gameObject.GetComponent< MeshFilter >();
		mesh = meshFilter.mesh;
		vertices = mesh.vertices;
		newVertices = new Vector3[mesh.vertices.Length];
		
		buffer1 = new int[gridSize];
		buffer2 = new int[gridSize];
		vertexIndices = new int[gridSize];
		
		for (int i = 0; i < gridSize; i++)
		{
			buffer1[ i ] = 0;
			buffer2[ i ] = 0;
		}
		
		// A cell maps to the vertex with its own index only if the cell lies inside the circle,
		// that index exists in the mesh, and the vertex's Z is within 0.005 of zero; every other
		// cell stores -1.
		for (int iRow = 0; iRow < rows; iRow++)
		{
			for (int iCol = 0; iCol < cols; iCol++)
			{
				int index = IndexWithXY( iCol, iRow );
				int vertIndex = -1;
				bool inBounds = InBoundsXY( iCol, iRow );
				
				if ( inBounds && index < vertices.Length )
				{
					Vector3 vert = vertices[ index ];
					if ( Mathf.Abs( vert.z ) < 0.005f )
					{
						vertIndex = index;
					}
				}
				
				vertexIndices[ index ] = vertIndex;
			}
		}


		Bounds bound = mesh.bounds;
	}

	private void SplashAtXY ( int x, int y )
	{
		SetBufferValueAtXY ( buffer1, splashForce, x, y );
		SetBufferValueAtXY ( buffer1, splashForce, x + 1, y );
		SetBufferValueAtXY ( buffer1, splashForce, x - 1, y );
		SetBufferValueAtXY ( buffer1, splashForce, x, y + 1 );
		SetBufferValueAtXY ( buffer1, splashForce, x, y - 1 );
		
		SetBufferValueAtXY ( buffer1, splashForce, x + 1, y + 1 );
		SetBufferValueAtXY ( buffer1, splashForce, x + 1, y - 1 );
		SetBufferValueAtXY ( buffer1, splashForce, x - 1, y + 1 );
		SetBufferValueAtXY ( buffer1, splashForce, x - 1, y - 1 );
	}
	
	// Update is called once per frame
	void Update () {
		// Starts from the original vertices every frame, so the jitter never builds up.
		Vector3[] tempVerts = new Vector3[vertices.Length];
		for (int i = 0, l = vertices.Length; i < l; i++)
		{
			tempVerts [ i ] = vertices[ i ];
		}
		
		int[] activeBuffer;
		if ( bufferSwap )
		{
			ProcessRipples ( buffer1, buffer2 );
			activeBuffer = buffer2;
		}
		else
		{
			ProcessRipples ( buffer2, buffer1 );
			activeBuffer = buffer1;
		}
		
		bufferSwap = !bufferSwap;
		
			for ( int iRow = 0; iRow < rows; iRow++ )
			{
				for ( int iCol = 0; iCol < cols; iCol++ )
				{
					int index = IndexWithXY ( iCol, iRow );
					int vertIndex = vertexIndices[ index ];
					
					if ( vertIndex > -1 && vertIndex < vertices.Length )
					{
						// Each frame draws a fresh offset between -0.02 and 0.02.
						tempVerts[ vertIndex ].z += Random.Range( -0.02f, 0.02f );
					}
				}
			}
			
			mesh.vertices = tempVerts;
			mesh.RecalculateNormals ( );
	}
	
	private void SetBufferValueAtXY ( int[] bfr, int value, int x, int y )
	{
		if ( InBoundsXY ( x, y ) )
		{
			int index = IndexWithXY ( x, y );
			if ( index >= 0 && index < this.gridSize )
			{
				// Overwrites rather than keeping the larger value, so a new splash replaces any
				// height already in the cell.
				bfr [ index ] = value;
			}
		}
	}
	
	private int GetBufferValueAtXY ( int[] bfr, int x, int y )
	{
		if ( InBoundsXY ( x, y ) )
		{
			int index = IndexWithXY ( x, y );
			if ( index >= 0 && index < this.gridSize )
			{
				return bfr[ index ];
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Row-major index; with 50 columns, cell (3, 2) is 103.
	/// </summary>
	private int IndexWithXY ( int x, int y )
	{
		return ( y * cols ) + x;
	}
	
	private bool InBoundsXY ( int x, int y )
	{
		// Tests the cell against a circle of radius 25 centred on cell (25, 25). Cell (1, 25)
		// gives 576, below 625, so it is inside; cell (0, 25) gives exactly 625, so it is outside.
		float px = x - radius;
		float py = y - radius;
		
		return ( px * px ) + ( py * py ) < radiusSqr;
	}
	
	private void ProcessRipples ( int[] source, int[] dest )
	{
	}
}
