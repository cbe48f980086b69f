/*
 * Marks an object with the match type that KAShapeController compares when choosing which shape to
 * show.
 */
using UnityEngine;

public class KAShapeTag : MonoBehaviour {
	public CHMatchType type;
}
