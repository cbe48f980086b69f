/*
 * Base mask that ColorMesh and ColorTangentMesh query. Both IsMasked overloads return false, so
 * nothing is masked unless a subclass overrides them.
 */
using UnityEngine;

[RequireComponent (typeof (ColorMesh))]
public class ColorMeshMask : MonoBehaviour {

	ColorMesh _colorMesh;
	protected ColorMesh colorMesh {
		get {
			if (_colorMesh == null) { 
				_colorMesh = GetComponent<ColorMesh>(); 
			}
			return _colorMesh;
		}
	}

	public virtual bool IsMasked(int x, int y) {
		return false;
	}

	public virtual bool IsMasked(float x, float y) {
		return false;
	}
}
