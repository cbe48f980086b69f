/* Stand-in for the Unity engine: Rigidbody. Forces and torques added during a step are gathered and
 * applied at the next fixed step, where the body gets gravity and angular drag and its velocity and
 * angular velocity move its transform. There is no collision response; the mass is 1 and the
 * inertia is 1 about every axis. */
using System;

namespace UnityEngine {

	public enum ForceMode {
		Force,
		Impulse
	}

	public class Rigidbody : Component {
		const float MaxAngularVelocity = 7f;
		const float AngularDrag = 0.05f;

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

		public Quaternion rotation {
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		public void AddForce(Vector3 force, ForceMode mode) {
			Add(force, mode, ref pendingAcceleration, ref pendingVelocityChange);
		}

		public void AddTorque(float x, float y, float z) {
			Add(new Vector3(x, y, z), ForceMode.Force, ref pendingAngularAcceleration, ref pendingAngularChange);
		}

		void Add(Vector3 amount, ForceMode mode, ref Vector3 acceleration, ref Vector3 change) {
			switch (mode) {
				case ForceMode.Force: acceleration += amount; break;
				case ForceMode.Impulse: change += amount; break;
			}
		}

		// One fixed step of dt seconds.
		internal void Step(float dt) {
			Vector3 acceleration = pendingAcceleration + Physics.Gravity;
			linear += acceleration * dt + pendingVelocityChange;
			angular += pendingAngularAcceleration * dt + pendingAngularChange;
			angular *= Mathf.Clamp01(1f - AngularDrag * dt);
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
