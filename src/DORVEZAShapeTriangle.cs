/*
 * A flat triangle mesh on its own object, one unit wide and high with its apex up. The anchor
 * point, in units of the triangle's size, is the spot that sits on the object's origin: (0.5, 0)
 * puts the middle of the base there, and (0.5, -1) lifts the triangle a full height above it.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class DORVEZAShapeTriangle : MonoBehaviour {
	static readonly Vector3[] corners = {
		new Vector3(0f, 0f, 0f),
		new Vector3(0.5f, 1f, 0f),
		new Vector3(1f, 0f, 0f)
	};

	/// A new object holding a triangle placed by the anchor point.
	public static DORVEZAShapeTriangle Create(Vector2 anchor) {
		GameObject triangleObject = new GameObject("DORVEZAShapeTriangle");
		DORVEZAShapeTriangle triangle = triangleObject.AddComponent<DORVEZAShapeTriangle>();
		triangle.SetAnchorPoint(anchor);
		return triangle;
	}

	/// Moves the triangle's vertices so that the anchor point sits on the object's origin.
	public void SetAnchorPoint(Vector2 anchor) {
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		Vector3[] vertices = new Vector3[corners.Length];
		for (int i = 0; i < corners.Length; i++) {
			vertices[i] = corners[i] - (Vector3)anchor;
		}
		mesh.vertices = vertices;
		if (mesh.triangles.Length == 0) {
			mesh.triangles = new int[] { 0, 1, 2 };
		}
	}
}
