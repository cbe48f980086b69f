/*
 * Receives input down, input up and a float drag amount for platform control.
 */
using UnityEngine;

public interface IPlatformControllable {
	void OnInputDown();
	void OnInputUp();
	void OnDrag(float dragAmount);
}
