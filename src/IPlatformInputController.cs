/*
 * Turns input on or off and passes on input down, input up and sideways drag distance.
 */
using UnityEngine;

public interface IPlatformInputController
{
	void SetInputDisabled(bool isInputDisabled);

	void OnInputDown();

	void OnInputUp();

	void DragSideways(float distance);
}
