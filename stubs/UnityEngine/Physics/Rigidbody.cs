/* Stand-in for the Unity engine: Rigidbody. Forces and torques added during a step are gathered and
 * applied at the next fixed step, where the body (unless kinematic) gets gravity and drag and its
 * velocity and angular velocity move its transform. There is no collision response; the inertia
 * is taken as the mass about every axis. */
using System;

namespace UnityEngine {

	public enum ForceMode {
		Force,
		Impulse,
		VelocityChange,
		Acceleration
	}

	public class Rigidbody : Component {
		const float MaxAngularVelocity = 7f;

		[NonSerialized] Vector3 linear;
		[NonSerialized] Vector3 angular;
		// Gathered until the next fixed step: accelerations over the step, and changes of velocity.
		[NonSerialized] Vector3 pendingAcceleration, pendingVelocityChange;
		[NonSerialized] Vector3 pendingAngularAcceleration, pendingAngularChange;

		public Rigidbody() {
			PhysicsWorld.Touch();
		}

		public Vector3 velocity {
			get { return linear; }
			set { linear = value; }
		}

		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }

		public Quaternion rotation {
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		public void AddForce(Vector3 force, ForceMode mode) {
			Add(force, mode, ref pendingAcceleration, ref pendingVelocityChange);
		}

		public void AddTorque(Vector3 torque, ForceMode mode) {
			Add(torque, mode, ref pendingAngularAcceleration, ref pendingAngularChange);
		}

		public void AddTorque(float x, float y, float z) {
			AddTorque(new Vector3(x, y, z), ForceMode.Force);
		}

		void Add(Vector3 amount, ForceMode mode, ref Vector3 acceleration, ref Vector3 change) {
			float inverseMass = mass > 0f ? 1f / mass : 0f;
			switch (mode) {
				case ForceMode.Force: acceleration += amount * inverseMass; break;
				case ForceMode.Acceleration: acceleration += amount; break;
				case ForceMode.Impulse: change += amount * inverseMass; break;
				case ForceMode.VelocityChange: change += amount; break;
			}
		}

		// One fixed step of dt seconds.
		internal void Step(float dt) {
			if (isKinematic) {
				pendingAcceleration = pendingVelocityChange = pendingAngularAcceleration = pendingAngularChange = Vector3.zero;
				return;
			}
			Vector3 acceleration = pendingAcceleration + (useGravity ? Physics.gravity : Vector3.zero);
			linear += acceleration * dt + pendingVelocityChange;
			linear *= Mathf.Clamp01(1f - drag * dt);
			angular += pendingAngularAcceleration * dt + pendingAngularChange;
			angular *= Mathf.Clamp01(1f - angularDrag * dt);
			if (angular.magnitude > MaxAngularVelocity) {
				angular = angular.normalized * MaxAngularVelocity;
			}
			pendingAcceleration = pendingVelocityChange = pendingAngularAcceleration = pendingAngularChange = Vector3.zero;
			transform.position += linear * dt;
			float radians = angular.magnitude * dt;
			if (radians > 0f) {
				transform.rotation = Quaternion.AngleAxis(radians * Mathf.Rad2Deg, angular.normalized) * transform.rotation;
			}
		}
	}
}
