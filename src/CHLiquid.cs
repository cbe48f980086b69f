/*
 * Runs the same two-height ripple step as BSLiquid, but on a res by res+1 grid whose current and
 * previous heights swap roles through the bufferSwap flag instead of array copies. Each unpaused
 * frame, Process steps the waves and writes the heights into anchors of a VertAnchorMapNGO built
 * over the mesh's XZ plane. It then uploads the vertices into one of two mesh copies and
 * alternates them on the MeshFilter. Awake must run before any splash, since it creates the
 * buffers and the map, and Start then begins a loop that splashes a random cell at a fixed
 * interval for as long as the component runs.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// A flat liquid rendered from a buffer.
/// </summary>
public class CHLiquid: CHMonoBehaviour
{
	#region Core Behavior
	
	private float[] buffer1;
	private float[] buffer2;

	private int[] vertexIndices;
	
	public LayerMask collisionLayerMask;
	
	private bool bufferSwap = false;
	
	public float dragWaveForce = 0.03f;
	public float dropWaveForce = 1f;
	
	public int res = 11;
	private int resSq;
	public bool boiling;
	public float boilInterval = 0.5f;

	private MeshFilter meshFilter;
	private Mesh mesh;
	private Mesh mesh2;

	// Performance tweakers 1=How fast the waves spread,2=How fast the waves fade
	private float n1 = 1.9f;
	/// <summary>
	/// Each step takes off a tenth of every height, so 1.0 becomes 0.9.
	/// </summary>
	private float n2 = 10f;
	
	
	
	private Material material;
	private Vector3[] vertices;
	private Vector3[] newVertices;
	
	private float startTime;
	private float timeSinceStart;
	
	void Awake () 
	{
		// One row more than res: with res 11 the buffers hold 132 cells in 12 rows, while only the
		// first res rows are copied to anchors.
		resSq = res * ( res + 1 );
		startTime = Time.time;
		
		meshFilter = gameObject.GetComponent< MeshFilter >();	
		material = GetComponent<Renderer>().material;
		mesh = meshFilter.mesh;
		vertices = mesh.vertices;
		newVertices = new Vector3[mesh.vertices.Length];
		// Second mesh copy that lets the end of Process alternate between two meshes.
		mesh2 = (Mesh) Instantiate( mesh );

		buffer1 = new float[resSq];
		buffer2 = new float[resSq];
		vertexIndices = new int[resSq];
		
		for (int i = 0; i < resSq; i++)
		{
			buffer1[ i ] = 0;
			buffer2[ i ] = 0;
		}
		
		System.Array.Copy ( mesh.vertices, newVertices, mesh.vertices.Length );
		vertMap = new VertAnchorMapNGO ( mesh, res, res, VertMapAxis.XZ );
	}

	int splashIndex;
	void Start () 
	{
		StartCoroutine ( SplashTest ( ) );
	}

	IEnumerator SplashTest (  )
	{
		while ( true )
		{
			// Random.Range with ints excludes the upper bound, so only cells 0 to res-1 are
			// picked.
			SplashAtXY ( Random.Range ( 0, res ), Random.Range ( 0, res ), this.splashTestPower, true );
			yield return new WaitForSeconds ( splashTestInterval );
		}
	}

	int splashVertIndex = -1;
	public float splashTestInterval = 0.5f;
	public float splashTestPower = 0.1f;
	void OnDrawGizmos ()
	{
		if ( Application.isPlaying )
		{
			if ( vertices != null && splashVertIndex > -1 )
			{
				Gizmos.color = Color.white;
				Gizmos.DrawCube ( vertices[ splashVertIndex ], Vector3.one * 0.1f );
			}
		}
	}

	/// <summary>
	/// Gets the primary buffer
	/// </summary>
	/// <value>The primary buffer.</value>
	private float[ ] PrimaryBuffer { get { return bufferSwap ? buffer2 : buffer1; } }
	/// <summary>
	/// Gets the secondary buffer.
	/// </summary>
	/// <value>The secondary buffer.</value>
	private float[] SecondaryBuffer { get { return bufferSwap ? buffer1 : buffer2; } }



	private VertAnchorMapNGO vertMap;
	private bool meshSwap = true;
	/// <summary>
	/// Mesh that receives the next vertex upload; it flips after every Process.
	/// </summary>
	private Mesh ActiveMesh { get { return meshSwap ? mesh : mesh2; } } 

	// Update is called once per frame
	void Update () 
	{
		timeSinceStart = Time.time - startTime;
		
		// Either a frozen time scale or DORVEZATime.IsPaused halts the waves.
		if ( Time.timeScale != 0 && !DORVEZATime.IsPaused )
		{
			Process ( );
		}
		
	}

	/// <summary>
	/// Sets the buffer with XY at the specified index.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="value">Value.</param>
	/// <param name="keepMax">If set to <c>true</c> keep max.</param>
	private void SetBuffer ( int index, float value, bool keepMax )
	{
		// Splashes go into the primary buffer, which holds the current heights, so Process spreads
		// them on its next step.
		float[] primaryBuffer = PrimaryBuffer;

		if (primaryBuffer != null && index >= 0 && index < primaryBuffer.Length )
		{
			primaryBuffer[ index ] = keepMax ? Mathf.Max ( primaryBuffer[ index ], value ) : value;
		}
		else
		{
			if (primaryBuffer == null)
			{
				DORVEZADebug.Log ( new object[] { "CHLiquid - Null Buffer" } );
			}
			else
			{
				DORVEZADebug.Log ( new object[] { "Index out of range:", 0, "<", index, ">", primaryBuffer.Length } );
			}
			// Pauses the editor after logging a null buffer or an index outside the buffer.
			Debug.Break ( );
		}
	}

	/// <summary>
	/// Sets the buffer with X Y.
	/// </summary>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	/// <param name="value">Value.</param>
	/// <param name="keepMax">If set to <c>true</c> keep max.</param>
	private void SetBuffer ( int x, int y, float value, bool keepMax )
	{
		int index = IndexWithXY( x, y );

		SetBuffer ( index, value, keepMax );
	}
	#region Style 1 Splash
	/// <summary>
	/// Splashs at X,Y
	/// </summary>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	public void SplashAtXY ( int x, int y, bool keepMax = true )
	{
		SplashAtXY( x,y, dragWaveForce, keepMax);
	}

	/// <summary>
	/// Splashs at X,Y with given power
	/// </summary>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	/// <param name="power">Power.</param>
	/// <param name="keepMax">If set to <c>true</c> keep max.</param>
	public void SplashAtXY ( int x, int y, float power , bool keepMax = true )
	{
		// center
		SetBuffer ( x, y, power , keepMax );
		
		// expand
		SetBuffer ( x, y - 1, power * 0.8f , keepMax );
		// Neighbours get 0.8 of the power; at an edge, the clamping in IndexWithXY folds them onto
		// the edge row or column.
		SetBuffer ( x, y + 1, power * 0.8f , keepMax );
		SetBuffer ( x + 1, y, power * 0.8f , keepMax );
		SetBuffer ( x - 1, y, power * 0.8f , keepMax );
		SetBuffer ( x - 1, y - 1, power * 0.8f , keepMax );
		SetBuffer ( x - 1, y + 1, power * 0.8f , keepMax );
		SetBuffer ( x + 1, y + 1, power * 0.8f , keepMax );
		SetBuffer ( x + 1, y - 1, power * 0.8f , keepMax );
	}

	/// <summary>
	/// Collisions the splash.
	/// </summary>
	/// <param name="position">Position.</param>
	/// <param name="power">Power.</param>
	/// <param name="keepMax">If set to <c>true</c> keep max.</param>
	public void CollisionSplash ( Vector3 position, float power, bool keepMax = true )
	{
		// Uses this object's own local space with no raycast: the point is shifted by Vector3Half,
		// scaled by res-1 and clamped to 0 to res-1. With res 11 a shifted 0.5 lands on cell 5,
		// and anything beyond the surface lands on an edge cell.
		Vector3 localPosition = transform.InverseTransformPoint ( position ) + DORVEZAMath.Vector3Half;
		int x = Mathf.Clamp ( Mathf.RoundToInt ( localPosition.x * ( res - 1 ) ), 0, res - 1 );
		int z = Mathf.Clamp ( Mathf.RoundToInt ( localPosition.z * ( res - 1 ) ), 0, res - 1 );
		//(x, y) = (x, z)
		SplashAtXY( x, z, power, keepMax );
	}
	
	/// <summary>
	/// Collisions the splash spread.
	/// </summary>
	/// <param name="position">Position.</param>
	/// <param name="variance">Variance.</param>
	/// <param name="power">Power.</param>
	/// <param name="keepMax">If set to <c>true</c> keep max.</param>
	public void CollisionSplashSpread ( Vector3 position, Vector3 variance, float power, bool keepMax = true)
	{
		// Four splashes at the corners of a rectangle offset by variance in X and Z around the
		// position; variance.y is ignored.
		CollisionSplash ( position + new Vector3 ( variance.x, 0, variance.z ), power, keepMax );
		CollisionSplash ( position + new Vector3 ( -variance.x, 0, variance.z ), power, keepMax );
		CollisionSplash ( position + new Vector3 ( -variance.x, 0, -variance.z ), power, keepMax );
		CollisionSplash ( position + new Vector3 ( variance.x, 0, -variance.z ), power, keepMax );
	}

	#endregion


	/// <summary>
	/// Process this instance.
	/// </summary>
	private void Process ( )
	{
		//calculate the level of displacement for each point using all of its neighbour's values
		for ( int i = 0, l = resSq; i < l; i++ )
		{
			// get neighbours' heights
			float left = 0;
			// SecondaryBuffer holds the heights from two steps back. Each is replaced by the
			// neighbour sum divided by n1 minus its old value and then loses a tenth through n2,
			// so neighbours summing to 4 over an old 0 give 2.105 and then 1.895.
			float right = 0;
			// Left and right edges read the missing neighbour as 0, and so do the top row and the
			// bottom row, which is the extra row starting at index res*res.
			if ( i % res == 0 )
			{
				left = 0;
				right = PrimaryBuffer[ i + 1 ];
			}
			else if ( i % res == res - 1 )
			{
				left = PrimaryBuffer[ i - 1 ];
				right = 0;
			}
			else
			{
				left = PrimaryBuffer[ i - 1 ];
				right = PrimaryBuffer[ i + 1 ];
			}
			
			float up = 0;
			float down = 0;
			if ( i < res )
			{
				up = 0;
				down =  PrimaryBuffer[ i + res ];
			}
			else if ( i > ( l - res - 1 ) )
			{
				up = PrimaryBuffer[ i - res ];
				down = 0;
			}
			else
			{
				up = PrimaryBuffer[ i - res ];
				down = PrimaryBuffer[ i + res ];
			}
			
			// average them out and subtract previous height
			SecondaryBuffer[ i ] = ( ( left + right + up + down ) / n1 ) - SecondaryBuffer[ i ];
			
			// dampening
			SecondaryBuffer[ i ] -= SecondaryBuffer[ i ] / n2;
			
		}

		//ping-pong our buffers
		bufferSwap = !bufferSwap;
		
		// Without a map the heights still advance, but no vertices change.
		if (vertMap == null)
		{
			return;
		}

		//apply the actual displacement of the surface relative to their current state
		for ( int iRow = 0; iRow < res; iRow++ )
		{
			for ( int iCol = 0; iCol < res; iCol++ )
			{
				int index = iCol + iRow * res;
				// The anchor map has res + 1 anchors a row.
				int anchor = iCol + iRow * ( res + 1 );
				// Sets each anchor's Y to the secondary buffer, which after the flip holds the
				// heights from before this step, then passes newVertices to the anchor by
				// reference.
				vertMap.Anchors[anchor].Y += SecondaryBuffer [ index ] - vertMap.Anchors[anchor].Y;
				vertMap.Anchors[anchor].UpdateVertices(ref newVertices);
			}
		}

		// Writes into the mesh that is not currently shown and then assigns it, so the two copies
		// alternate every frame.
		ActiveMesh.vertices = newVertices;

		meshFilter.mesh = ActiveMesh;
		meshSwap = !meshSwap;
	}

	#endregion
	
	private int IndexWithXY ( int x, int y )
	{
		// Clamps both coordinates to 0 to res-1, so indices stay within the first res rows.
		return Mathf.Clamp( x, 0, res - 1 ) + ( Mathf.Clamp( y, 0, res - 1 ) ) * res;
	}
}
