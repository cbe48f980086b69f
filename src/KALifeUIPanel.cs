/*
 * Keeps a row of hearts matching KALifeManager.Count, redrawing on each count-change event and
 * once at Start.
 */
using UnityEngine;
using System.Collections.Generic;


public class KALifeUIPanel : MonoBehaviour 
{
	public List<KALifeUIHeart> heartContainers;

	private void Awake()
	{
		KALifeManager.OnLifeCountChanged += HandleOnLifeCountChanged;
	}

	private void OnDestroy()
	{
		// Unsubscribing stops the static event from calling a destroyed panel.
		KALifeManager.OnLifeCountChanged -= HandleOnLifeCountChanged;
	}

	private void Start()
	{
		HandleOnLifeCountChanged();
	}

	private void HandleOnLifeCountChanged()
	{
		SetLifeCount(KALifeManager.Count);
	}

	private void SetLifeCount(int lifeCount)
	{
		for(int i=0;i<heartContainers.Count;i++)
		{
			// With a count of 2, hearts 0 and 1 fill.
			heartContainers[i].SetFilled(i < lifeCount);
		}
	}
}
