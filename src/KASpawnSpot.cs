/*
 * A serializable slot holding a position, an occupied flag and a collectable. The Transform
 * constructor copies its world position.
 */
using UnityEngine;

[System.Serializable]
public class KASpawnSpot
{
    public KASpawnSpot() { }

    public KASpawnSpot(Transform transform)
    {
        position = transform.position;
    }

    public bool occupied;
    public KACollectable collectable;
    public Vector3 position = Vector3.zero;
}
