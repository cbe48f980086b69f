/*
 * Builds a VertAnchorMap over this object's mesh. While E is held, it writes every anchor's
 * position into a cloned vertex array and assigns that array to the mesh. InputRay raycasts,
 * tracks which triangle is under the ray, and triggers a liquid splash on a newly hit triangle
 * when the left button is down.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof (MeshFilter))]
public class VertAnchorMapTest : MonoBehaviour 
{
	private Mesh mesh;
	private MeshFilter meshFilter;
	private Vector3[] vertices;
	private Vector3[] testVertices;
	private VertAnchorMap vertMap;
	private VertAnchor vertAnchor;
	private CHLiquid liquid;
	public int width = 1;
	public int height = 1;
	public VertMapAxis axis = VertMapAxis.XZ;
	int activeTriangleIndex = -1;
	List<int> vertIndices = new List<int>();
	
	void Start () 
	{
		meshFilter = GetComponent<MeshFilter>();
		// MeshFilter.mesh returns this object's own mesh instance, so vertex writes do not change
		// the shared asset.
		mesh = meshFilter.mesh;
		vertMap = new VertAnchorMap( mesh, width, height, axis);
		vertices = mesh.vertices;
		// Anchors write into this clone rather than into the map's internal array.
		testVertices = (Vector3[])vertices.Clone();
		// Local references
		liquid = gameObject.GetComponent<CHLiquid>();
	}
	
	void Update ()
	{
		// GetKey stays true on every frame the key is held, so the anchors are reapplied each
		// frame.
		if( Input.GetKey(KeyCode.E))
		{
			// update the VERTS
			// UPDATE - apply new vert Y value
			foreach( VertAnchor va in vertMap.Anchors )
			{
				va.VertUpdate(ref testVertices);
			}
			
			// UPDATE - mesh to new _vertices[]
			mesh.vertices = testVertices;
		}
	}
	
	void InputRay(Ray ray)
	{
		RaycastHit hitInfo;
		if( Physics.Raycast( ray, out hitInfo, Mathf.Infinity))
		{
			int triIndex = hitInfo.triangleIndex;
			
			Vector3 point = hitInfo.transform.InverseTransformPoint(hitInfo.point) + DORVEZAMath.Vector3Half;
			// With Width 4 and point.x 1.3, round(5.2) gives 5, which is clamped to 4.
			int newIndexX = Mathf.Clamp( Mathf.RoundToInt(point.x*vertMap.Width ),0, vertMap.Width );
			int newIndexZ = Mathf.Clamp( Mathf.RoundToInt(point.z*vertMap.Height ),0, vertMap.Height );
			
			
			// debug cache flow
			if( this.activeTriangleIndex != triIndex )
			{
				activeTriangleIndex = triIndex;
				
				vertIndices.Clear();
				// The triangle index is used directly as an anchor index, so it must be below
				// vertMap.Length.
				this.vertAnchor = vertMap.GetAnchorWithIndex(triIndex);	// Sets vertAnchor
				
				if (liquid != null && Input.GetMouseButton(0))
				{
					liquid.CollisionSplash(point, 0.1f, true);
				}
			}
		}
		else
		{
			activeTriangleIndex = -1;
		}
	}
}
