using UnityEngine;

/// <summary>
/// On start, sets one float property on the MeshRenderer's shared material, which changes it for
/// every renderer using that material. The renderer is fetched once on first access and then
/// cached.
/// </summary>
[RequireComponent(typeof(MeshRenderer))]
public class MaterialPropertySetter : MonoBehaviour {
    public string propertyId = "_PropertyName";
    public float propertyValue;

    private MeshRenderer _meshRenderer;
    public MeshRenderer meshRenderer {
        get {
            if (_meshRenderer == null) {
                _meshRenderer = GetComponent<MeshRenderer>();
            }
            return _meshRenderer;
        }
    }

    private void Start () {
        meshRenderer.sharedMaterial.SetFloat(propertyId, propertyValue);
    }
}
