/*
 * Runs in edit mode as well as play mode and holds one colour for each vertex of this object's
 * mesh. The colours are copied from the mesh's vertex colours, or set to white when the mesh has
 * none. Save writes the list back as the mesh's vertex colours. While the object is selected, it
 * draws a small cube at each vertex in that vertex's colour.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[ExecuteInEditMode]
public class VertexColorSetter : MonoBehaviour
{
    private MeshFilter _meshFilter;
    private Mesh _mesh;
    private MeshRenderer _meshRenderer;
    private Color color;
    /// <summary>
    /// This list is public, so the inspector can edit it. Its length must match the mesh's vertex
    /// count for Save to take effect and for the gizmo loop to index it.
    /// </summary>
    public List<Color> _meshColors;

    #region public properties
    public MeshFilter meshFilter
    {
        get
        {
            if (_meshFilter == null)
            {
                _meshFilter = GetComponent<MeshFilter>();
            }
            return _meshFilter;
        }
    }

    private Mesh mesh
    {
        get
        {
            if (_mesh == null)
            {
                // Reading meshFilter.mesh gives this object its own mesh instance, so Save changes
                // only this object.
                _mesh = meshFilter.mesh;
            }
            return _mesh;
        }
    }

    public MeshRenderer meshRenderer
    {
        get
        {
            if (_meshRenderer == null)
            {
                _meshRenderer = GetComponent<MeshRenderer>();
            }
            return _meshRenderer;
        }
    }

    public List<Color> meshColors
    {
        get
        {
            if (_meshColors == null)
            {
                UpdateMeshColorArray();
            }
            return _meshColors;
        }
    }
    #endregion

    void Start()
    {
        Debug.Log(string.Format("Mesh  Vertices:{0} ", mesh.vertexCount));
    }
    private void UpdateMeshColorArray()
    {
        if (mesh.colors != null && mesh.colors.Length > 0)
        {
            // These are copied out of the mesh, so edits to the list change nothing until Save.
            _meshColors = new List<Color>(mesh.colors);
        }
        else
        {
            _meshColors = new List<Color>();
            // A mesh without vertex colours starts with white at every vertex.
            for (int i = 0; i < mesh.vertexCount; i++)
            {
                _meshColors.Add(Color.white);
            }

        }

    }

    public void Save()
    {
        UpdateMeshColors();
    }

    private void UpdateMeshColors()
    {
        mesh.colors = meshColors.ToArray();
    }

    public void SaveMesh()
    {
    }

    public void UpdateMesh()
    {
        UpdateMeshColorArray();
    }

    void OnDrawGizmosSelected()
    {
        Vector3? previousVertexLocation = null;
        Vector3 p = Vector3.zero;
        // Nothing is drawn until the colour list has entries.
        if (meshColors != null && meshColors.Count > 0)
        {
            for (int i = 0; i < mesh.vertexCount; i++)
            {
                // Each cube takes the colour from the list at the same index as its vertex.
                Gizmos.color = meshColors[i];
                Gizmos.DrawCube(transform.TransformPoint(mesh.vertices[i]), Vector3.one * 0.04f);
            }
        }
    }

}
