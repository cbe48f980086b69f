/*
 * On each left click, logs grid data for the cell under the mouse, using the main camera to
 * convert the cursor position.
 */
using UnityEngine;

[RequireComponent(typeof(TriGridSpriteRenderer))]
public class TriGridTester : MonoBehaviour
{
	private TriGridSpriteRenderer triGrid;
	
	void Start()
	{
		triGrid = GetComponent<TriGridSpriteRenderer>(); 
	}
	
	void Update()
	{
		if(Input.GetMouseButtonDown(0))
		{
			triGrid.LogDataAtPosition(Camera.main.ScreenToWorldPoint(Input.mousePosition));
		}
	}
}
