/*
 * An empty PropertyAttribute that only tags a field for editor drawing.
 */
using UnityEngine;

public class AdvancedListAttribute : PropertyAttribute {
	public AdvancedListAttribute(){}
}
