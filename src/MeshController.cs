/*
 * Base of the components that build their own mesh: mesh is the MeshFilter's mesh on the same
 * object (this object's own copy), ready from the first read.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class MeshController : MonoBehaviour {
	protected Mesh mesh {
		get {
			return GetComponent<MeshFilter>().mesh;
		}
	}
}
