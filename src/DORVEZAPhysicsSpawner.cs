/*
 * Launches rigidbodies upward from this transform with a random sideways tilt, taking them from
 * objectPool when it is set or instantiating objectPrefab otherwise. Start, after startDelay if it
 * is positive, begins a timed single-spawn cycle and, when the burst settings allow, a burst
 * cycle. Every object passes through Trigger, which creates it, pushes it and schedules its
 * removal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DORVEZAPhysicsSpawner : MonoBehaviour
{
    public Rigidbody objectPrefab;

	public PrefabPoolComponent objectPool;
	public float 			   minSpawnRadius = 0f;
	public float spawnInterval = 1f;
	public float spawnPower = 250f;
	public float spawnRadius = 0.5f;
	public float autoDestroyDelay = 5f;
	public float startDelay = 0f;
	public DORVEZAPhysicsSpawnerBurst spawnBurst;

	public bool collideSpawned = false;

	private Vector3 LocalUp {
		get { return transform.TransformDirection(Vector3.up); }
	}

	private Vector3 LocalRight {
		get { return transform.TransformDirection(Vector3.right); }
	}

	private Vector3 LocalForward {
		get { return transform.TransformDirection(Vector3.forward); }
	}

    // Use this for initialization
	void Start () {
		if(startDelay > 0){
			StartCoroutine(SetupSpawningWithDelay(startDelay));
		}else{
			SetupSpawning();
		}
	}

	IEnumerator SetupSpawningWithDelay(float delay){
		yield return new WaitForSeconds(delay);
		SetupSpawning();
	}

	void SetupSpawning(){
		if(spawnInterval > 0){
			StartCoroutine(SpawnCycle());
		}
		// A negative repeat, which CanUse treats as unlimited, never starts this cycle; repeat
		// must be zero or more.
		if(spawnBurst != null && spawnBurst.count > 0 && spawnBurst.repeat > -1 && spawnBurst.interval > -1f){
			StartCoroutine(SpawnBurstCycle());
		}
	}
	
	IEnumerator SpawnBurstCycle(){
		// Spawn comes before Use, so repeat = 2 gives three bursts, at useCount 0, 1 and 2.
		while(spawnBurst.CanUse){
			Spawn(spawnBurst);
			spawnBurst.Use();
			yield return new WaitForSeconds(spawnBurst.interval);
		}
	}

	IEnumerator SpawnCycle(){
		// The first spawn comes one interval after start; setting spawnInterval to zero or less
		// ends the loop once the pending spawn has fired.
		while(spawnInterval > 0f){
			yield return new WaitForSeconds(spawnInterval);
			Trigger();
		}
	}

	public void SpawnBurst(){
		Spawn(spawnBurst);
	}

	void Spawn(DORVEZAPhysicsSpawnerBurst burst){
		int n = burst.count;
		for(int i = 0; i < n; i++){
			Trigger();
		}
	}

	void OnDrawGizmos(){
		Vector3 startPosition = transform.position + LocalUp;
		
		// axis
		Gizmos.color = Color.blue;
		// Axis length is spawnPower / 100 with a floor of one unit, so a power of 250 draws 2.5
		// units.
		Gizmos.DrawLine(transform.position, transform.position + LocalUp * Mathf.Max(1f, spawnPower * 0.01f));

		Gizmos.color = Color.yellow;
		// pentagon
		Gizmos.DrawLine(startPosition + LocalForward*spawnRadius, startPosition + LocalRight*spawnRadius);
		Gizmos.DrawLine(startPosition + LocalForward*spawnRadius, startPosition - LocalRight*spawnRadius);
		Gizmos.DrawLine(startPosition - LocalForward*spawnRadius, startPosition - LocalRight*spawnRadius);
		Gizmos.DrawLine(startPosition - LocalForward*spawnRadius, startPosition + LocalRight*spawnRadius);
		
		// center to points
		Gizmos.DrawLine(transform.position, startPosition + LocalRight*spawnRadius);
		Gizmos.DrawLine(transform.position, startPosition - LocalRight*spawnRadius);
		
		Gizmos.DrawLine(transform.position, startPosition + LocalForward*spawnRadius);
		Gizmos.DrawLine(transform.position, startPosition - LocalForward*spawnRadius);
	}

	public void Trigger(){
		Rigidbody instance = CreateInstance();
		if(instance == null){ 
			Debug.Log("Missing instance");
			return;
		}
		Vector2 randomXZDirection = DORVEZAMath.Vector2WithAngle(Random.Range(0f, 360f), Random.Range(minSpawnRadius, spawnRadius));

		// Up stays at spawnPower while the offset adds sideways force, so an offset of (0.5, 0)
		// with power 250 gives (125, 250, 0), about 279.5 in magnitude.
		Vector3 pointPower = (Vector3.up + Vector3.right*randomXZDirection.x + Vector3.forward*randomXZDirection.y) * spawnPower;
		
		// Rotates the local launch vector into world space while keeping its length, so the
		// spawner's orientation aims the launch.
		Vector3 spawnDirection = transform.TransformDirection(pointPower.normalized) * pointPower.magnitude;
		instance.AddForce(spawnDirection, ForceMode.Impulse);

		if(!collideSpawned){
			// This turns off collisions between every object on that layer, not only the objects
			// from this spawner.
			Physics.IgnoreLayerCollision(instance.gameObject.layer, instance.gameObject.layer);
		}
		if(autoDestroyDelay > 0f){
			// With a pool, removal goes through PrefabPool.Destroy, which returns helper-tagged
			// objects to their pool instead of destroying them.
			if(objectPool != null){
				PrefabPool.Destroy(instance.gameObject, autoDestroyDelay);
			}else{
				Destroy(instance.gameObject, autoDestroyDelay);
			}
		}
	}

	Rigidbody CreateInstance(){
		Rigidbody instance;
		if(objectPool != null){
			GameObject gameObject = objectPool.GetGameObject();

			// limit reached
			if(gameObject == null) return null;

			instance = gameObject.GetComponent<Rigidbody>();
			instance.velocity = Vector3.zero; // pooling - reset velocity

			instance.transform.position = transform.position;
			instance.transform.rotation = transform.rotation * gameObject.transform.rotation;
		}else{
			instance = Instantiate(objectPrefab, transform.position, transform.rotation * objectPrefab.rotation) as Rigidbody;
		}
		
		DynamicObjects.Add(instance); // !! hardcoded container
		OnSpawnObject(instance.gameObject);
		return instance;
	}

	protected virtual void OnSpawnObject(GameObject spawnObject){ }

}
