/*
 * Receives a KACollectable when it is collected or removed, with the removal effect on by default.
 */
using UnityEngine;

public interface ICollectResponder
{
	void OnCollected(KACollectable collectable);

	void OnRemoved(KACollectable collectable, bool removeEffect = true);
}
