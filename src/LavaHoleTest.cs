/*
 * Pushes the sine and cosine of the platform's negated local Y rotation into the material's _Sin
 * and _Cos properties, but only when that angle changes.
 */
using UnityEngine;

public class LavaHoleTest : MonoBehaviour {

	public Transform platform;
	private Material mat;
	private float pAng = 0f;
	private int pltAngSin = -1;
	private int pltAngCos = -1;
	private float prevPAng = -999f;

	// Use this for initialization
	void Start () {
		mat = GetComponent<Renderer>().material;
		pltAngSin = Shader.PropertyToID("_Sin");
		pltAngCos = Shader.PropertyToID("_Cos");
	}

	// Update is called once per frame
	void LateUpdate()
	{
		if(platform.localRotation.eulerAngles.y != prevPAng)
		{
			prevPAng = platform.localRotation.eulerAngles.y;
			// Converts 360 minus the angle from degrees to radians, so a 90 degree turn becomes
			// 270 degrees, giving sin -1 and cos about 0.
			pAng = Mathf.Deg2Rad * (360f - platform.localRotation.eulerAngles.y);
			mat.SetFloat(pltAngSin,Mathf.Sin(pAng));
			mat.SetFloat(pltAngCos,Mathf.Cos(pAng));
		}
	}

}
