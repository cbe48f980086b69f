/*
 * Lists shape eye states, with Default as the zero default value.
 */
using UnityEngine;

public enum KAShapeEyeState{
	Default,
	God,
	Dead,
	None,
	Anticipation
}
