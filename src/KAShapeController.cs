/*
 * Activates the tagged shape objects whose type equals the requested match type and deactivates
 * all the others.
 */
using UnityEngine;
using System.Collections.Generic;

public class KAShapeController : MonoBehaviour {

	public List<KAShapeTag> shapes = new List<KAShapeTag>();
	

	public void SetShape(CHMatchType type) {
		foreach (var shape in shapes) {
			shape.gameObject.SetActive(shape.type == type);
		}
	}
	
}
