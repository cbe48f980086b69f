/*
 * Base class for pickups. A 2D trigger hit burns the pickup when a game manager exists and the
 * ball's current shape is a fireball; otherwise it collects it. Collect and Remove each run a
 * hook, notify the optional responder, then run a completion hook. By default, completing a
 * collection destroys the object while completing a removal does nothing. Each instance gets an
 * increasing id from a static counter in Awake, and CompareTo orders by that id.
 */
using System;
using UnityEngine;

public class KACollectable : MonoBehaviour, IComparable<KACollectable>
{
	public ParticleSystem onCollectEffect;

	protected ICollectResponder responder;

	internal int collectableId;
	private static int collectableCounter = 0;


	void Awake()
	{
		collectableId = collectableCounter++;
	}

	public void SetResponder(ICollectResponder responder)
	{
		this.responder = responder;
	}

	public void Collect()
	{
		OnCollect();
		if (responder != null) { responder.OnCollected(this); }
		OnCollectComplete();
	}

	protected virtual void OnCollect()
	{
		CreateOnCollectEffect();
	}

	protected virtual void OnCollectComplete()
	{
		Destroy(gameObject);
	}

	protected virtual void CreateOnCollectEffect()
	{
		if (onCollectEffect != null) { Instantiate(onCollectEffect, transform.position, Quaternion.identity); }
	}

	public void Remove(bool removeEffect = true)
	{
		OnRemove();
		if (responder != null) { responder.OnRemoved(this, removeEffect); }
		OnRemoveComplete();
	}

	protected virtual void OnRemove()
	{
	}

	protected virtual void OnRemoveComplete()
	{
	}

	protected virtual void OnBurn()
	{
	}


	void OnTriggerEnter2D(Collider2D otherCollider)
	{
		if (Singleton<CHGameManager>.Exists && CHGameManager.Ball.CurrentShape.IsFireball)
		{
			OnBurn();
			Remove(false);
		}
		else
		{
			Collect();
		}
	}



	public int CompareTo(KACollectable obj)
	{
		// Any instance sorts after null.
		if (obj == null) { return 1; }

		if (obj != null) { return collectableId.CompareTo(obj.collectableId); }

		throw new ArgumentException("Object is not a KACollectable");
	}
}
