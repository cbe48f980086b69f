/*
 * Spins this object around its local y axis at spinPower degrees per second, winds the speed down
 * linearly, and restarts the spin from full power when Space is pressed.
 */
using UnityEngine;

public class KAPlatformTest : MonoBehaviour {

	private float spinPower;
	public float power = 20.0f;
	public float degrade = 0.96f;

	/// <summary>
	/// Writing the angle rebuilds the rotation with x and z set to zero.
	/// </summary>
	float Angle {
		get {
			return transform.localRotation.eulerAngles.y;
		}
		set {
			transform.localRotation = Quaternion.Euler(0, value, 0);
		}
	}

	void Start () {
		spinPower = power;
	}
	
	void Update () {
		// Spinning stops below 0.1 degrees per second. With the defaults the speed drops by 0.96 ×
		// 20 = 19.2 per second, so a full spin lasts about 1.04 s.
		if (Mathf.Abs(spinPower) > 0.1f) {
			Angle += spinPower * Time.deltaTime;
			// Degrade
			spinPower = Mathf.MoveTowards(spinPower, 0.0f, degrade * power * Time.deltaTime);
		}
		if (Input.GetKeyDown(KeyCode.Space)) {
			spinPower = power;
		}
	}

}
