/*
 * Chooses the shadow projector's material by match type: Blue uses the hexagon, Green the circle,
 * Red the square and Yellow the triangle.
 */
using UnityEngine;

[RequireComponent(typeof(Projector))]
public class KAShapeShadowProjector : MonoBehaviour {
	Projector _projector;
	public Projector projector {
		get {
			if (_projector == null) {
				_projector = GetComponent<Projector>();
			}
			
			return _projector;
		}
	}
	
	public Material circleMaterial;
	public Material hexagonMaterial;
	public Material squareMaterial;
	public Material triangleMaterial;
	
	public void SetupWithType(CHMatchType type) {
		Material newMaterial = GetMaterialWithType(type);
		// Any other type, or an unassigned material field, leaves the current material in place.
		if (newMaterial != null) {
			projector.material = newMaterial;
		}
	}
	
	Material GetMaterialWithType(CHMatchType type) {
		switch(type) {
		case CHMatchType.Blue:
			return hexagonMaterial;
		case CHMatchType.Green:
			return circleMaterial;
		case CHMatchType.Red:
			return squareMaterial;
		case CHMatchType.Yellow:
			return triangleMaterial;
		default:
			return null;
		}
	}

	public void SetProjectorEnabled(bool isEnabled) {
		projector.enabled = isEnabled;
	}
}
