/*
 * Jitters a mesh's lighting once at start by adding a random offset of up to ±range on each axis
 * to every vertex normal, then writing the normals back.
 */
using UnityEngine;
using System;


[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class BSLowPoly : MonoBehaviour
{
    private MeshFilter meshFilter;
    private Mesh mesh;
    private Vector3[] originalNormals;
    private Vector3[] newNormals;

    public float range = 0.025f;

    void Start()
    {
        meshFilter = gameObject.GetComponent<MeshFilter>();
        mesh = meshFilter.mesh;
        // Both fields refer to one array copied from the mesh, so the loop overwrites entries in
        // place; each one is read just before it is written.
        newNormals = originalNormals = mesh.normals;
        UpdateNormals();
    }

    void Update()
    {
    }

    void UpdateNormals()
    {
        for (int i = 0, l = originalNormals.Length; i < l; i++)
        {
            newNormals[i] = originalNormals[i] + new Vector3(
                                UnityEngine.Random.Range(-range, range),
                                UnityEngine.Random.Range(-range, range),
                                UnityEngine.Random.Range(-range, range)
                            );
        }
        // Assigning is what pushes the edited array back into the mesh.
        mesh.normals = newNormals;
    }
}
