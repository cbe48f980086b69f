/*
 * Switches the shape's eyes among four looks. SetEyeState first undoes what the old state changed,
 * so God restores the normal material and hides the trails, and Dead hides the dead eyes and shows
 * the normal ones. It then applies the new state. Anticipation only hides the god and dead parts
 * and leaves the normal eyes as they are, while None hides everything.
 */
using UnityEngine;

public class KAShapeEyes : MonoBehaviour {
	public Material eyeMaterial;
	public Material godEyeMaterial;
	public Renderer[] eyeRenderers;
	public Renderer[] deadEyeRenderers;
	public TrailRenderer[] godEyeTrails;
	public float godEyeFadeTime = 0.24f;
	
	private KAShapeEyeState eyeState;
	private Mesh[] _eyeMeshes;
	
	private Mesh[] EyeMeshes {
		get {
			if (_eyeMeshes == null) {
				_eyeMeshes = new Mesh[eyeRenderers.Length];
				for (int i = 0; i < eyeRenderers.Length; ++i) {
					// Cached on first read and sized to eyeRenderers at that moment;
					// MeshFilter.mesh gives each filter its own mesh instance.
					_eyeMeshes[i] = eyeRenderers[i].GetComponent<MeshFilter>().mesh;
				}
			}
			
			return _eyeMeshes;
		}
	}
	
	void Awake() {
		// Forced so the hiding for None runs even if the field's default value already equals
		// None.
		SetEyeState(KAShapeEyeState.None, true);
	}

	public void SetEyeState(KAShapeEyeState newEyeState, bool forceUpdate = false) {
		if (newEyeState != eyeState || forceUpdate) {
			if (eyeState == KAShapeEyeState.God) {
				SetGodEyesVisible(false);
				SetEyeMaterial(eyeMaterial);
				
			}
			else if (eyeState == KAShapeEyeState.Dead) {
				SetDeadEyesVisible(false);
				SetEyesVisible(true);
			}
			
			if (newEyeState == KAShapeEyeState.God) {
				SetEyeMaterial(godEyeMaterial);
				SetGodEyesVisible(true);
			}
			else if (newEyeState == KAShapeEyeState.Dead) {
				SetEyesVisible(false);
				SetDeadEyesVisible(true);
			}
			else if (newEyeState == KAShapeEyeState.Anticipation) {
				SetGodEyesVisible(false);
				SetDeadEyesVisible(false);
			}
			else if (newEyeState == KAShapeEyeState.None) {
				SetEyesVisible(false);
				SetGodEyesVisible(false);
				SetDeadEyesVisible(false);
			}
		}
		
		// Stored even when nothing changed, so the next call undoes the right state.
		eyeState = newEyeState;
	}

	void SetEyeMaterial(Material newMaterial) {
		for (int i = 0; i < eyeRenderers.Length; ++i) {
			// Setting Renderer.material gives each eye its own material instance instead of
			// changing the shared asset.
			eyeRenderers[i].material = newMaterial;
		}
	}

	public void SetEyesVisible(bool isVisible) {
		SetRenderersVisible(ref eyeRenderers, isVisible);
	}

	void SetDeadEyesVisible(bool isVisible) {
		SetRenderersVisible(ref deadEyeRenderers, isVisible);
	}
	
	void SetRenderersVisible(ref Renderer[] renderers, bool isVisible) {
		for (int i = 0; i < renderers.Length; ++i) {
			renderers[i].enabled = isVisible;
		}
	}
	
	void SetGodEyesVisible(bool isVisible) {
		for (int i = 0; i < godEyeTrails.Length; ++i) {
			godEyeTrails[i].enabled = isVisible;
			// Shown trails keep a trail length of godEyeFadeTime, and hidden ones are set to -1.
			godEyeTrails[i].time = isVisible ? godEyeFadeTime : -1f;
		}
	}
}
