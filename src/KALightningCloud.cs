/*
 * Spawns drifting cloud puffs. The spawner fills a pool at Awake. After Run, it takes spawnCount
 * pieces from the pool every spawnInterval, for as long as the object lives. Each piece gets
 * random life, scale and rotation from the spawner's ranges. Over its life it grows along an
 * easing curve, slides toward the centre and out to z 2.5, bobs on a sine wave and spins. It is
 * then returned to the pool when its life runs out.
 */
using UnityEngine;
using System.Collections;
public class KALightningCloudPiece : MonoBehaviour
{
	private float startTime;

	private Vector3 startPosition;

	private Vector3 endPosition;

	private float life = 1f;

	private float lifeTotal = 1f;

	private float scale = 1f;

	private float speed = 1f;

	private float rotationSpeed = 1f;

	private float LifeProgress => Mathf.Clamp01(life / lifeTotal);

	public void OnSpawn()
	{
		base.transform.localScale = Vector3.zero;
		// A random phase for the sine bob, so pieces spawned together don't move up and down in
		// step.
		startTime = Time.time * Random.value;
	}

	public void OnDespawn()
	{
		base.transform.localScale = Vector3.zero;
	}

	public void SetProperties(float life = 1f, float scale = 1f, float speed = 1f, float rotationSpeed = 1f)
	{
		// The life field counts up from 0, while lifeTotal keeps the requested length.
		this.life = 0f;
		lifeTotal = life;
		this.scale = scale;
		this.speed = speed;
		this.rotationSpeed = rotationSpeed;
		startPosition = base.transform.position;
		// Example: a piece at (10,4,0) heads to (6.6,2.64,2.5).
		endPosition = startPosition * 0.66f;
		endPosition.z = 2.5f;
		// One frame is added to the life before the pool destroy, so the last Update can reach
		// full progress.
		PrefabPool.Destroy(base.gameObject, life + Time.deltaTime);
	}

	public void Run()
	{
		base.transform.localScale = Vector3.one * scale;
	}

	private void Update()
	{
		life += Time.deltaTime;
		// The sine term is added on top of the lerp, so the bob has an amplitude of 1 unit around
		// the straight path.
		base.transform.localScale = Vector3.one * DORVEZAEase.QuadCurve(LifeProgress, 0.2f) * scale;
		base.transform.position = Vector3.Lerp(startPosition, endPosition, LifeProgress) + Vector3.up * Mathf.Sin(Time.time + startTime);
		// Spins about x by rotationSpeed degrees per frame, so the spin speed depends on frame
		// rate.
		base.transform.rotation *= Quaternion.Euler(0f - rotationSpeed, 0f, 0f);
	}
}
public class KALightningCloudSpawner : MonoBehaviour
{
	public MinMax lifeTime;

	public MinMax scaleRange;

	public MinMax speedRange;

	public MinMax rotationSpeedRange;

	public KALightningCloudPiece cloudPiecePrefab;

	public int maxSpawnCount = 100;

	public int spawnCount = 1;

	public float spawnInterval = 0.3f;

	public Vector3 spawnRange = Vector3.one;

	private PrefabPool<KALightningCloudPiece> cloudPiecePool;

	private Vector3 SpawnPosition => base.transform.position + DORVEZARandom.Vector3(spawnRange * 0.5f);

	private void Awake()
	{
		// The pool is created at Awake with room for maxSpawnCount pieces.
		cloudPiecePool = new PrefabPool<KALightningCloudPiece>(cloudPiecePrefab, maxSpawnCount, false, 0, null, false, false);
	}

	public void Run()
	{
		Debug.Log("RUN");
		StartCoroutine(SpawnLoop());
	}

	private IEnumerator SpawnLoop()
	{
		// Runs until the component is disabled or destroyed; calling Run twice starts a second
		// loop.
		while (true)
		{
			SpawnPieces();
			yield return new WaitForSeconds(spawnInterval);
		}
	}

	private void SpawnPieces()
	{
		int piecesLeft = spawnCount;
		while (piecesLeft-- > 0)
		{
			SpawnPiece();
		}
	}

	private void SpawnPiece()
	{
		// Pieces are taken only while the pool reports a count above zero; otherwise that spawn is
		// skipped.
		if (cloudPiecePool.Count > 0)
		{
			cloudPiecePool.GetInstance(SpawnPosition).SetProperties(lifeTime.RandomValue, scaleRange.RandomValue, speedRange.RandomValue, rotationSpeedRange.RandomValue);
		}
	}

	private void OnDrawGizmosSelected()
	{
		// Draws the full spawnRange box; SpawnPosition draws its offset from half of that range.
		Gizmos.DrawWireCube(base.transform.position, spawnRange);
	}
}
