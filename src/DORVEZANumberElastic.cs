/*
 * Moves a value toward a target with damped spring motion: each Update scales the speed by
 * elasticity, pulls it toward the target, then advances the value.
 */
using UnityEngine;
using System.CodeDom.Compiler;
public class DORVEZANumberElastic {
	float 	start;
	float 	target;
	float 	speed;
	float 	val;
	float 	elasticity = 1;

	public DORVEZANumberElastic (float elasticity, float? start = null, float? target = null) {
		this.elasticity = elasticity;
		DORVEZANumber.SetIfNotNull (ref this.start, start);
		DORVEZANumber.SetIfNotNull (ref this.target, target);
		val = this.start;
	}


	public float Value {
		get {return val;}
	}


	public float AbsSpeed {
		get {return Mathf.Abs (speed);}
	}


	public bool IsStopped {
		get {return AbsSpeed < 0.0001f;}
	}


	public void SetValue (float val) {
		this.val = val;
	}



	public void SetTarget (float target) {
		this.target = target;
	}

	public void Update (float deltaTime) {
		// For example, with val 0, target 10, speed 0 and deltaTime 0.1, speed becomes 1 and val
		// becomes 1; an elasticity below 1 lets the motion settle.
		speed *= elasticity;
		speed += (target - val) * deltaTime;
		val += speed;
	}
}
