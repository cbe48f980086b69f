/*
 * Keeps the last smoothCount readings in a circular buffer and reports their mean; AddValue
 * overwrites the oldest slot, and RawValue reads the newest one.
 */
using UnityEngine;
using System.CodeDom.Compiler;
public class DORVEZANumberSmoother {
	float[] valueArray;
	int		valueCount;
	int 	valuePointer;
	


	/// <summary>
	/// smoothCount must be at least 1, since AddValue takes a remainder by it.
	/// </summary>
	public DORVEZANumberSmoother (int smoothCount, float initialValue=0) {
		valueCount = smoothCount;
		valueArray = new float[valueCount];
		SetAllValues(initialValue);
	}
	
	
	public float SmoothedValue {
		get {return GetSmoothedValue();}
	}
	
	public float RawValue  {
		get {return valueArray[valuePointer];}
	}
	
	void SetAllValues (float newValue) {
		for (int i = 0; i < valueCount; i++) {
			valueArray[i] = newValue;
		}
	}
	
	float GetSmoothedValue () {
		float sum = 0;
		for (int i = 0; i < valueCount; i++) {
			sum += valueArray[i];
		}
		return sum / valueCount;
	}
	
	public void AddValue (float value) {
		// The pointer wraps around, so with 3 slots it moves from index 2 back to 0.
		valuePointer = ((valuePointer + 1 + valueCount) % valueCount);
		valueArray[valuePointer] = value;
	}
}
