/*
 * Shows the gem with the premium material when KASettings.FullGame is true and the default one
 * otherwise. It chooses at Awake and again whenever OnPremiumPurchased fires, and it unsubscribes
 * from that static event in OnDestroy.
 */
using UnityEngine;


[RequireComponent(typeof(MeshRenderer))]
public class KAHeartGem : MonoBehaviour {
	MeshRenderer _meshRenderer;
	public MeshRenderer meshRenderer {
		get {
			if (_meshRenderer == null) {
				_meshRenderer = GetComponent<MeshRenderer>();
			}
			
			return _meshRenderer;
		}
	}

	public Material defaultMaterial;
	public Material premiumMaterial;

	void Awake() {
		UpdateMaterial();
		KAEventManager.OnPremiumPurchased += HandleOnPremiumPurchased;
	}

	void OnDestroy() {
		KAEventManager.OnPremiumPurchased -= HandleOnPremiumPurchased;
	}

	void HandleOnPremiumPurchased() {
		UpdateMaterial();
	}
	
	void UpdateMaterial() {
		meshRenderer.material = KASettings.FullGame ? premiumMaterial : defaultMaterial;
	}
}
