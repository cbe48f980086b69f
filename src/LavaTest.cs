/*
 * Makes a liquid surface boil. Two seconds after start, an endless coroutine splashes a random
 * grid cell every boilingInterval seconds. Normals are recalculated on every physics step so that
 * lighting follows the moving surface.
 */
using System.Collections;
using UnityEngine;


[RequireComponent(typeof(BSLiquid))]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class LavaTest : MonoBehaviour
{
    BSLiquid liquid;
    MeshFilter meshFilter;
    Mesh mesh;

    public int resolution = 10;
    public float boilingInterval = 0.5f;

    void Start()
    {
        liquid = GetComponent<BSLiquid>();
        meshFilter = GetComponent<MeshFilter>();
        mesh = meshFilter.mesh;
        Invoke("Boil", 2f);
    }

    void Boil()
    {
        StartCoroutine(UpdateBoil());
    }

    void FixedUpdate()
    {
        mesh.RecalculateNormals();
    }

    IEnumerator UpdateBoil()
    {
        while (true)
        {
            // Integer Random.Range excludes its maximum, so resolution 10 picks cells 0 to 9 on
            // each axis.
            int boilX = Random.Range(0, resolution);
            int boilY = Random.Range(0, resolution);
            liquid.SplashAtXY(boilX, boilY, .1f, true);
            yield return new WaitForSeconds(boilingInterval);
        }
    }
}
