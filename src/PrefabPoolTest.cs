/*
 * Builds a KACoin pool from coinPrefab at Start (passing 10), takes one coin, lifts it 3 units up,
 * and hands it to PrefabPool.Destroy six seconds later.
 */
using UnityEngine;
using System.Collections;

public class PrefabPoolTest : MonoBehaviour {

	public KACoin coinPrefab;
	private PrefabPool<KACoin> coinPool;
	private KACoin instance;

	// Use this for initialization
	void Start () {
		// Init our pool
		coinPool = new PrefabPool<KACoin>(coinPrefab, 10);
		instance = coinPool.GetInstance();
		instance.transform.position = Vector3.up * 3;
		StartCoroutine(DeleteAfterTime());
	}

	private IEnumerator DeleteAfterTime () {
		yield return new WaitForSeconds(6.0f);
		PrefabPool.Destroy(instance, 0);
	}

}
