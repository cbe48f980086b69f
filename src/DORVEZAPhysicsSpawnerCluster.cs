/*
 * Groups physics spawners and fires them on demand: one at random, one by index, or all. With
 * autoSpawn set at Start, a random spawner fires at once and then every autoSpawnInterval seconds
 * until autoSpawn is cleared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DORVEZAPhysicsSpawnerCluster : MonoBehaviour
{
	public List<DORVEZAPhysicsSpawner> spawners = new List<DORVEZAPhysicsSpawner>();
	public float autoSpawnInterval = .5f;
	public bool autoSpawn = false;
	
	// Use this for initialization
	void Start () {
		if(autoSpawn){
			StartCoroutine(AutoSpawnLoop());
		}
	}
	
	IEnumerator AutoSpawnLoop(){
		while(autoSpawn){
			Trigger();
			yield return new WaitForSeconds(autoSpawnInterval);
		}
	}

	bool HasSpawners{
		get{ return spawners != null && spawners.Count > 0; }
	}

	public void Trigger(){
		if(HasSpawners){
			// The integer Random.Range excludes its upper bound, so the index always falls inside
			// the list.
			int spawnerIndex = Random.Range(0, spawners.Count);
			Trigger(spawnerIndex);
		}
	}
	
	public void Trigger(int spawnerIndex){
		// check if in range --  return out if not
		if(HasSpawners && spawnerIndex >= 0 && spawnerIndex < spawners.Count){
			spawners[spawnerIndex].Trigger();
		}
	}

	public void TriggerAll(){
		foreach(DORVEZAPhysicsSpawner spawner in spawners){
			spawner.Trigger();
		}
	}
}
