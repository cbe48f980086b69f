using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows one heart object per remaining life and plays a restore effect on each heart newly gained.
/// It listens to the life-count event of KALifeManager from Awake until destroyed.
/// </summary>
public class KAPlayButton : MonoBehaviour
{
	// set each heart container manually
	public List<GameObject> heartContainers;
	public GameObject fullGameContainer;

	private int previousHeartContainerCount = -1;

	private void Awake()
	{
		KALifeManager.OnLifeCountChanged += HandleOnLifeCountChanged;
	}

	private void OnDestroy()
	{
		KALifeManager.OnLifeCountChanged -= HandleOnLifeCountChanged;
	}

	private void Start()
	{
		// Seeding the previous count first means the initial display sees no gain and emits no
		// effect.
		previousHeartContainerCount = KALifeManager.Count;
		HandleOnLifeCountChanged();
	}

	private void HandleOnLifeCountChanged()
	{
		SetLifeCount(KALifeManager.Count);
	}

	public void UpdateHeartContainers()
	{
		SetLifeCount(KALifeManager.Count);
	}

	public GameObject GetHeartContainer()
	{

		if (KASettings.FullGame)
		{
			return fullGameContainer;
		}

		// The index is capped at 2, so any count above two uses the third container, and at least
		// three containers must be set.
		return heartContainers[Mathf.Min(2, KALifeManager.Count)];
	}

	private void SetLifeCount(int lifeCount)
	{
		// e.g. going from 1 to 3 lives emits effects on hearts 1 and 2, while a drop emits none.
		bool gainedLife = previousHeartContainerCount < lifeCount;

		for (int i = 0; i < heartContainers.Count; i++)
		{
			var hb = heartContainers[i];

			hb.SetActive(i < lifeCount);

			if (gainedLife && i >= previousHeartContainerCount)
			{
				// Effects need PrefabManager to exist and fire only on hearts that are now shown.
				if (PersistentInstance<PrefabManager>.Exists && i < lifeCount)
				{
					OmniEmitterManager.EmitWithData("HeartRestoreEffect", hb.transform.position,
						Quaternion.Euler(new Vector3(9, 180, -180)));
				}
			}
		}

		previousHeartContainerCount = lifeCount;
	}

	public void OrphanRestoreParticleSystems()
	{
		foreach (var hb in heartContainers)
		{
			// Detached children are no longer hidden or destroyed together with the hearts.
			hb.transform.DetachChildren();
		}
	}
}
