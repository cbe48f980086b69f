/*
 * Simulates ripples on a res by res grid of heights and writes them into the Y of the mesh
 * vertices on every unpaused frame. Splashes come from trigger hits by pieces that are no longer
 * alive, or from callers of CollisionSplash and SplashAtXY, and all of them write into buffer1,
 * which holds the current heights. Process derives the next heights from buffer1 and the older
 * heights in buffer2, rotates the arrays, then copies the heights to the vertices, so vertex i
 * must be the vertex at grid index i.
 */
using UnityEngine;

/// <summary>
/// A flat liquid surface whose vertices ripple when objects splash into it.
/// </summary>
public class BSLiquid : CHMonoBehaviour, ITriggerCollisionHandler
{
	#region Core Behavior

	private float[] buffer1;
	private float[] buffer2;
	private float[] tempBuffer;
	private int[] vertexIndices;

	private Mesh mesh;
	private Material material;
	private Vector3[] vertices;
	private Vector3[] newVertices;
	private int resSq;
	private float startTime;
	private float timeSinceStart;
	public LayerMask collisionLayerMask;

	private bool bufferSwap = true;

	public float dragWaveForce = 0.03f;
	public float dropWaveForce = 1f;

	public int res = 11;
	public bool boiling;
	public float boilInterval = 0.5f;


	void Start () 
	{
		// Grid cell count for the buffers; the mesh needs at least res*res vertices, or the vertex
		// copy in Process runs out of range.
		resSq = res * res;
		startTime = Time.time;

		MeshFilter meshFilter = gameObject.GetComponent< MeshFilter >();
		material = GetComponent<Renderer>().material;
		mesh = meshFilter.mesh;
		vertices = mesh.vertices;
		newVertices = new Vector3[mesh.vertices.Length];
			
		buffer1 = new float[resSq];
		buffer2 = new float[resSq];
		tempBuffer = new float[resSq];
		vertexIndices = new int[resSq];
		
		for (int i = 0; i < resSq; i++)
		{
			buffer1[ i ] = 0;
			buffer2[ i ] = 0;
			tempBuffer[i] = 0;
		}

		System.Array.Copy ( mesh.vertices, newVertices, mesh.vertices.Length );
	}

	void Update () 
	{
		timeSinceStart = Time.time - startTime;
		
		// Skipped while time is frozen, so the ripples pause with the game.
		if ( Time.timeScale != 0 )
		{
			Process ( );
		}
	}

	public void CollisionSplash ( Vector3 position, float power, bool keepMax = true )
	{
		RaycastHit hit;
		Ray ray = new Ray ( position, Vector3.down * 100 );

		if ( Physics.Raycast ( ray, out hit, float.PositiveInfinity, collisionLayerMask ) )
		{
			// The hit point is moved into the hit object's local space, shifted by
			// DORVEZAMath.Vector3Half and scaled by res-1 to pick a grid cell; with res 11, a shifted
			// x of 0.5 gives cell 5.
			Vector3 localPosition = hit.transform.InverseTransformPoint ( hit.point ) + DORVEZAMath.Vector3Half;
			int x = Mathf.Clamp ( Mathf.RoundToInt ( localPosition.x * ( res - 1 ) ), 0, 31 );
			int z = Mathf.Clamp ( Mathf.RoundToInt ( localPosition.z * ( res - 1 ) ), 0, 31 );
			//(x, y) = (x, z)
			SplashAtXY( x, z, power, keepMax );
		}
	}

	public void CollisionSplashSpread ( Vector3 position, Vector3 variance, float power, bool keepMax = true)
	{
		// Four splashes at the corners of a rectangle offset by variance in X and Z around the
		// position; variance.y is ignored.
		CollisionSplash ( position + new Vector3 ( variance.x, 0, variance.z ), power, keepMax );
		CollisionSplash ( position + new Vector3 ( -variance.x, 0, variance.z ), power, keepMax );
		CollisionSplash ( position + new Vector3 ( -variance.x, 0, -variance.z ), power, keepMax );
		CollisionSplash ( position + new Vector3 ( variance.x, 0, -variance.z ), power, keepMax );
	}

	public void SplashAtXY ( int x, int y, bool keepMax = true )
	{
		SplashAtXY( x,y, dragWaveForce, keepMax);
	}


	/// <summary>
	/// Stamps a 3x3 block with power at the centre and 0.8 of it on the eight neighbours, so power
	/// 1 leaves 1 in the middle and a ring of 0.8. With keepMax each cell keeps the larger of its
	/// old and new value, so overlapping splashes do not add up.
	/// </summary>
	public void SplashAtXY ( int x, int y, float power , bool keepMax = true )
	{
		// center
		SetBuffer ( ref buffer1, x, y, power , keepMax );
		
		// expand
		SetBuffer ( ref buffer1, x, y - 1, power * 0.8f , keepMax );
		SetBuffer ( ref buffer1, x, y + 1, power * 0.8f , keepMax );
		SetBuffer ( ref buffer1, x + 1, y, power * 0.8f , keepMax );
		SetBuffer ( ref buffer1, x - 1, y, power * 0.8f , keepMax );
		SetBuffer ( ref buffer1, x - 1, y - 1, power * 0.8f , keepMax );
		SetBuffer ( ref buffer1, x - 1, y + 1, power * 0.8f , keepMax );
		SetBuffer ( ref buffer1, x + 1, y + 1, power * 0.8f , keepMax );
		SetBuffer ( ref buffer1, x + 1, y - 1, power * 0.8f , keepMax );		
	}

	private void Process ( )
	{
		// Each cell's new height is the sum of its four neighbours divided by 1.9, minus that
		// cell's value in buffer2, and then a tenth is taken off. Four neighbours of 1 over an old
		// 0 give 2.105, which damps to 1.895.
		for ( int i = 0, l = res * res; i < l; i++ )
		{
			// get neighbours' heights
			float left = 0;
			float right = 0;
			// Cells on the left or right edge read the missing neighbour as height 0, and the top
			// and bottom rows below do the same.
			if ( i % res == 0 )
			{
				left = 0;
				right = buffer1[ i + 1 ];
			}
			else if ( i % res == res - 1 )
			{
				left = buffer1[ i - 1 ];
				right = 0;
			}
			else
			{
				left = buffer1[ i - 1 ];
				right = buffer1[ i + 1 ];
			}

			float up = 0;
			float down = 0;
			if ( i < res )
			{
				up = 0;
				down =  buffer1[ i + res ];
			}
			else if ( i > ( l - res - 1 ) )
			{
				up = buffer1[ i - res ];
				down = 0;
			}
			else
			{
				up = buffer1[ i - res ];
				down = buffer1[ i + res ];
			}

			// average them out and subtract previous height
			buffer2[ i ] = ( ( left + right + up + down ) / ( 1.9f ) ) - buffer2[ i ];

			// dampening
			buffer2[ i ] -= buffer2[ i ] / 10f;

		}

		// swap some stuff
		System.Array.Copy ( buffer1, tempBuffer, resSq );
		// Together with the copies above and below, this rotates the arrays so buffer1 gets the
		// new heights and buffer2 the ones they replaced, ready for the next step.
		System.Array.Copy ( buffer2, buffer1, resSq );
		System.Array.Copy ( tempBuffer, buffer2, resSq );

		for ( int iRow = 0; iRow < res; iRow++ )
		{
			for ( int iCol = 0; iCol < res; iCol++ )
			{
				int index = iCol + iRow * res;
				// Sets each vertex Y to its buffer2 height, which after the rotation is the grid
				// from before this step.
				newVertices[ index ].y += buffer2 [ index ] - newVertices[ index ].y;
			}
		}

		mesh.vertices = newVertices;
	}

		
	private int IndexWithXY ( int x, int y )
	{
		// Clamping sends any off-grid coordinate to the nearest edge cell, so a splash at the
		// border folds its outer ring onto the edge.
		return Mathf.Clamp( x, 0, res - 1 ) + ( Mathf.Clamp( y, 0, res - 1 ) ) * res;
	}
		
	private void SetBuffer ( ref float[] buffer, int x, int y, float value, bool keepMax )
	{
		int index = IndexWithXY( x, y );

		if ( index >= 0 && index < buffer.Length )
		{
			buffer[ index ] = keepMax ? Mathf.Max ( buffer[ index ], value ) : value;
		}
		else
		{
			DORVEZADebug.Log ( new object[] { "Index out of range:", 0, "<", index, ">", buffer.Length, "for X,Y", x, y } );
			Debug.Break ( );
		}
	}

	private float GetBuffer ( ref float[] buffer, int x, int y )
	{
		int index = IndexWithXY( x, y );

		if ( index >= 0 && index < buffer.Length )
		{
			return buffer[ index ];
		}
		else
		{
			DORVEZADebug.Log ( new object[] { "Index out of range:", 0, "<", index, ">", buffer.Length, "for X,Y", x, y } );
			Debug.Break ( );
			return 0;
		}
	}
	#endregion

	#region ITriggerCollisionHandler implementation

	public void OnTriggerCollision (Collider collidedObject)
	{
		CHShape shape = collidedObject.gameObject.GetComponent< CHShape >( );

		// Only pieces whose IsAlive is false make a splash.
		if ( shape != null && !shape.IsAlive )
		{
			// Doubles the impact speed and keeps it between 0.1 and 1.2, so speed 0.3 gives 0.6
			// and speed 2 gives 1.2; attachedRigidbody must exist here.
			float magnitude = Mathf.Clamp ( ( collidedObject.attachedRigidbody.velocity.magnitude * 2 ), 0.1f, 1.2f );
			CollisionSplash ( collidedObject.transform.position, magnitude );
		}
	}

	#endregion
}
