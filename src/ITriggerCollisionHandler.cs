/*
 * Receives a trigger Collider so that another object can handle the collision.
 */
using UnityEngine;

public interface ITriggerCollisionHandler {
	void OnTriggerCollision(Collider collider);
}
