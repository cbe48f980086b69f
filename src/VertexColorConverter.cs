/*
 * Convert processes every MeshRenderer beneath this object and replaces each renderer's material
 * with newMaterial.
 */
using UnityEngine;

[ExecuteInEditMode]
public class VertexColorConverter : MonoBehaviour {
	public Material newMaterial;
	
	public void Convert() {
		// true includes inactive children.
		MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>(true);
		foreach (var meshRenderer in meshRenderers) {
			UpdateVertexColors(meshRenderer);
		}
	}

	void UpdateVertexColors(MeshRenderer childMesh) {
		GameObject meshObject = childMesh.gameObject;
		// The picker is temporary: Save runs on it, newMaterial replaces the material, and
		// DestroyImmediate removes the picker, which also works in edit mode, where Destroy isn't
		// allowed.
		VertexColorPicker picker = meshObject.AddComponent<VertexColorPicker>();
		
		// Write the vertex colors
        picker.Save();
        
        // Replace material
        childMesh.material = newMaterial;
        
        // Cleanup!
        DestroyImmediate(picker);
	}
}
