/*
 * Builds a flat triangle-fan disc: one centre vertex plus pointCount rim vertices at radius.
 * Pressing Space rebuilds the mesh, picking up edited radius or pointCount values.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class CHFireTrail : MonoBehaviour
{
	private MeshFilter meshFilter;
	private Mesh mesh;
	private Vector3[] vertices, currentVertices;
	private int[] triangles;

	public float radius = 1f;
	public int pointCount = 8;

	// Use this for initialization
	void Start ()
	{
		meshFilter = GetComponent<MeshFilter>();
		mesh = meshFilter.mesh;

		SetupMeshPoints();
	}

	private void SetupMeshPoints()
	{
		vertices = new Vector3[pointCount + 1];
		triangles = new int[pointCount * 3];

		Vector3 a = Vector3.zero;
		Vector3 lastPoint = Vector3.zero;

		// Angular step between rim points, for example 45 degrees when pointCount is 8.
		float angleMutiplier = 360f/pointCount;
		SetPointOnRadius(ref lastPoint, angleMutiplier * (pointCount - 1));
		vertices[0] = Vector3.zero;
		for(int i = 0; i < pointCount; i++)
		{
			SetPointOnRadius(ref a, angleMutiplier * i);

			vertices[i + 1] = a;
			triangles[i * 3] = 0;
			// Each triangle joins the centre, the next rim vertex and the current one. With 8
			// points, the last triangle (i = 7) is 0, 1, 8, which wraps back to the first rim
			// vertex.
			triangles[i * 3 + 1] = ((i + 1) % pointCount) + 1;
			triangles[i * 3 + 2] = i + 1;

			lastPoint = a;
		}

		mesh.vertices = vertices;
		mesh.triangles = triangles;
	}
	
	private void SetPointOnRadius(ref Vector3 point, float angle)
	{
		float x = Mathf.Cos(angle * Mathf.Deg2Rad);
		float y = Mathf.Sin(angle * Mathf.Deg2Rad);

		point.x = x * radius;
		point.y = y * radius;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Space))
		{
			SetupMeshPoints();
		}
	}
}
