/*
 * Sets Application.targetFrameRate to targetFPS once in Start, 60 by default.
 */
using UnityEngine;

public class FPSSetter : MonoBehaviour {

	public int targetFPS = 60;

	void Start () {
		Application.targetFrameRate = targetFPS;
	}
}
