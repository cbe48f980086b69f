/*
 * What the end screen shows for one match type: its colour, the shape prefab and the platform
 * piece prefab.
 */
using UnityEngine;

[System.Serializable]
public class KAShapeInfo
{
	public CHMatchType type;
	public Color color = Color.white;
	public GameObject shapePrefab;
	public GameObject platformPiecePrefab;
}
