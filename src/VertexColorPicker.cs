/*
 * Runs in edit mode as well as play mode and colours a mesh one submesh at a time. It reads one
 * colour per submesh into a list, or a single entry from the material's _Color. Save writes each
 * colour onto every vertex that the matching submesh references. The filter, mesh and renderer are
 * fetched lazily and cached. The colour list is built on first access or by UpdateMesh. While the
 * object is selected, it draws each submesh's vertices as small cubes joined by lines in a colour
 * for that submesh.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[ExecuteInEditMode]
public class VertexColorPicker : MonoBehaviour
{
    private MeshFilter _meshFilter;
    private Mesh _mesh;
    private MeshRenderer _meshRenderer;
    private Color color;
    private List<Color> _meshColors;
    public string customMeshName = string.Empty;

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
                // Reading meshFilter.mesh gives this object its own mesh instance, so the colour
                // edits do not change the shared mesh asset.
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

    private void UpdateMeshColorArray()
    {
        // The size given here is only a capacity. The list ends up with one entry whenever the
        // shared material has _Color, whatever the submesh count.
        _meshColors = new List<Color>(mesh.subMeshCount);
        // When the material has _Color, only one colour is stored, so Save then colours only
        // submesh 0.
        if (this.GetComponent<Renderer>().sharedMaterial.HasProperty("_Color"))
        {
            _meshColors.Add(this.GetComponent<Renderer>().material.color);
        }
        else
        {
            for (int i = 0; i < mesh.subMeshCount; i++)
            {
                _meshColors.Add(GetSubmeshColor(i));
            }
        }
        Debug.Log("UpdateMeshColorArray: " + mesh.subMeshCount + ", " + _meshColors.Count);
    }

    private Color GetSubmeshColor(int submeshIndex)
    {
        int[] indices = mesh.GetTriangles(submeshIndex);
        if (mesh.colors != null && mesh.colors.Length > 0)
        {
            if (indices != null && indices.Length > 0)
            {
                // A submesh's colour is the colour of the first vertex of its first triangle. A
                // mesh with no vertex colours gives magenta for every submesh.
                return mesh.colors[indices[0]];
            }
            return mesh.colors[0];
        }
        return Color.magenta;
    }

    public void Save()
    {
        UpdateMeshColors();
    }

    private void UpdateMeshColors()
    {
       
        // Vertices that no listed submesh references keep the default colour, with every component
        // at zero.
        Color[] colors = new Color[mesh.vertices.Length];
        for (int i = 0; i < meshColors.Count; i++)
        {
            SetMeshColor(ref colors, meshColors[i], i);
        }
        mesh.colors = colors;
    }
    
    private void SetMeshColor(ref Color[] colorArray, Color newColor, int submeshIndex)
    {

        // Vertices shared between submeshes end up with the colour of the later submesh, because
        // submeshes are written in index order.
        int[] indices = mesh.GetIndices(submeshIndex);
        Debug.Log("SetColor["+submeshIndex+"]: " + newColor);
        Debug.Log("submeshIndices: " + submeshIndex + ", triCount: " + indices.Length + ",   ColorCount: " + colorArray.Length);
        for (int i = 0; i < indices.Length; i++)
        {
            colorArray[indices[i]] = newColor;
        }
    }

    private void SetMeshColor(Color newColor, int submeshIndex = 0)
    {
        Color[] colors = new Color[mesh.vertices.Length];

        for (int i = 0; i < colors.Length; i++)
        {
            colors[i] = newColor;
        }
        mesh.colors = colors;
    }
    
    public void SaveMesh()
    {
    }

    public void UpdateMesh()
    {
        Debug.Log("MeshRenderer:" + meshRenderer.materials.Length);
        Debug.Log("SubMeshCount:" + mesh.subMeshCount);
        UpdateMeshColorArray();
    }

    void OnDrawGizmosSelected()
    {
        Vector3? previousVertexLocation = null;
        Vector3 p = Vector3.zero;
        // Lines join consecutive indices, so they trace each triangle's edges and also link each
        // triangle to the next one.
        for (int i = 0; i < mesh.subMeshCount; i++)
        {
            // This is reset for each submesh, so no line joins the end of one submesh to the start
            // of the next.
            previousVertexLocation = null;
            Gizmos.color = DORVEZAColor.ColorWithIndex(i);
            var indices = mesh.GetTriangles(i);
            for (int j = 0; j < indices.Length; j++)
            {
                p = transform.TransformPoint(mesh.vertices[indices[j]]);
                Gizmos.DrawCube(p, Vector3.one * 0.04f);
                if (previousVertexLocation != null)
                {
                    Gizmos.DrawLine((Vector3)previousVertexLocation, p);
                }
                previousVertexLocation = p;
            }
        }
    }

}
