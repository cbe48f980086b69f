/*
 * Carries the mask pickup around the screen. OnSpawn takes a pooled mask, parents it under
 * maskParent and places the holder at offscreenPosition. Each shape fall makes it hop to a random
 * moveLocations point, animated by the MoveCycle coroutine with an elastic value going from 0 to
 * 1; on the eighth fall it heads offscreen and despawns, and KAMaskManager restarts its countdown.
 * Contact with a non-fireball shape hands the mask to KAMask.OnCollect. The static maskInstance
 * points at the live holder so the static ReattachMask and ReturnToPool can reach it, and an
 * instance clears it only when it points at itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KAMovingCollectable : MonoBehaviour
{
	public Transform facade { get { return currentMask.transform; } }
	
	public float moveAmplitudeRange = 1.5f;
    public float moveSpeed = 10f;
    public float minMoveDistance = 5f;

    public Vector2 offscreenPosition = Vector2.zero;
    public List<Vector2> moveLocations = new List<Vector2>();
    
    private int moveMax = 8;
    
    public static bool MaskExists = false;
    
    public static int MaskCount;
    public static KAMovingCollectable maskInstance;

    private bool canBeCollected = true;
    private bool canMove = true;
    
    private float zDepth;
    
    private Vector2 currentPosition;
    private Vector2 targetPosition;
    private Vector2 deltaPosition;
    private Vector2 moveStartPosition;
    
    private Vector3 depthPosition;
    
    private int moveCounter;
    
    private float moveDuration;
    private float moveTimer;
    private float anglePunchX;
    private float anglePunchY;
    
    private bool destroyOnTargetReached;
    private KAMask currentMask;

	public Transform maskParent;
	
	public List<MaterialPair> maskMaterials = new List<MaterialPair>();
	public List<KAMask> maskPrefabs = new List<KAMask>();

	public static int MaterialIndex;
	
	private DORVEZANumberElastic _movementElasticator;
	private DORVEZANumberElastic movementElasticator
	{
		get {
			if(_movementElasticator == null)
			{
				_movementElasticator = new DORVEZANumberElastic(0.9f);
			}
			
			return _movementElasticator;
		}
	}
	
	/// <summary>
	/// True while more than one unit from the target; the squared comparison avoids a square root.
	/// </summary>
	private bool NotAtTargetPosition 
	{
		get {
			return (currentPosition - targetPosition).sqrMagnitude > 1;
		}
	}

    private float ScaledMoveSpeed
    { get { return moveSpeed * CHGameManager.InverseGameSpeed; } }

    /// <summary>
    /// A move lasts distance / ScaledMoveSpeed: 10 units at speed 10 with an inverse game speed of
    /// 1 gives 1 s.
    /// </summary>
    private float MoveProgress
    { get { return moveTimer / moveDuration; } }

    private float InverseMoveProgress
    { get { return 1f - MoveProgress; } }

    private float MoveAngleProgress
    { get { return InverseMoveProgress; } }
    
    // StaticFields cleanup
    public static void ResetMask()
    {
        KAMovingCollectable.MaskExists = false;
        KAMovingCollectable.MaskCount = 0;

		MaterialIndex = 0;
	}

    public static void RemoveAll()
    {
        if (KAMovingCollectable.maskInstance != null)
        {
            PrefabPool.Destroy(KAMovingCollectable.maskInstance);
        }
    }

    void OnDrawGizmosSelected() 
    {
        if(moveLocations != null)
        {
            // Editor preview that draws the locations in list order from the offscreen start,
            // while the actual hops pick locations at random.
            Vector2 from = offscreenPosition;

            foreach (var to in moveLocations)
            {
                Gizmos.color = Color.yellow;
                Gizmos.DrawCube(to, Vector3.one * .4f);
                
                Gizmos.color = Color.blue;
                Gizmos.DrawLine(from, to);

                from = to;
            }

        }
    }

    void Awake()
    {
        Debug.Log ("Mask awake - setting up event handlers");

		CHGameManager.OnShapeFall += HandleOnShapeFall;
		
		DORVEZAGameEventManager.GameOver += HandleGameOver;
	}

	void OnDestroy ()
	{
        if(KAMovingCollectable.maskInstance != null && KAMovingCollectable.maskInstance == this)
        {
            Debug.Log("MaskInstance.OnDestroy, is now NULLLLLL!");
            KAMovingCollectable.maskInstance = null;
        }

		CHGameManager.OnShapeFall -= HandleOnShapeFall;

		DORVEZAGameEventManager.GameOver -= HandleGameOver;
	}

    void HandleOnShapeFall ()
    {
        // Ignores falls while the holder is hidden, while a move is still running (canMove false),
        // or while it is leaving.
        if (gameObject.activeSelf && canMove && !destroyOnTargetReached)
        {
            MovePosition();
        }
    }
    
    void HandleGameOver ()
    {
        LeaveGame();
    }

	void Start () 
	{
        zDepth = transform.position.z;
	}
	
	public void OnSpawn()
	{	
		// Cycles masks by how many have been used: MaterialIndex 5 with four prefabs picks index
		// 1.
		int maskIndex = MaterialIndex % maskPrefabs.Count;
		
		currentMask = KAMaskManager.GetMaskInstanceWithIndex(maskIndex);

        currentMask.ResetMaskTransform(maskParent);

		currentPosition = offscreenPosition;

		canBeCollected = true;
		
		KAMovingCollectable.MaskExists = true;
		KAMovingCollectable.maskInstance = this;
        
		destroyOnTargetReached = false;
		
		moveCounter = 0;
		
		canMove = true;
		canBeCollected = true;

		// Only a target is picked here; the holder stays offscreen until the first shape fall
		// calls MovePosition.
		targetPosition = DORVEZACollection.Random(moveLocations);

		SetPosition(currentPosition);

		CHGameManager.OnMaskSpawn();
	}
	
	public void OnDespawn()
	{
		KAMovingCollectable.MaskExists = false;

        if(KAMovingCollectable.maskInstance != null && KAMovingCollectable.maskInstance == this)
        {
            Debug.Log("Mask Instance is not null, and is this, so make it null");
            KAMovingCollectable.maskInstance = null;
        }
		
		canMove = true;
		canBeCollected = true;
        destroyOnTargetReached = false;
		moveCounter = 0;

        PrefabPool.Destroy(currentMask);

		currentMask = null;
	}

    void MovePosition()
    {
        // Blocks further hops until OnTargetReached. The counter starts at 0, so seven falls make
        // hops and the eighth sends the mask offscreen.
        canMove = false;
        moveCounter++;
        if (moveCounter >= moveMax)
        {
            LeaveGame();
        }
        else
        {
            MovePosition(GetNewPosition(currentPosition, minMoveDistance));
        }
    }
    
    private void MovePosition(Vector2 newPosition)
    {
        targetPosition = newPosition;
        
        deltaPosition = targetPosition - currentPosition;

        // add some rotation punch when moving
        anglePunchX = deltaPosition.y * 5;
        anglePunchY = deltaPosition.x * 5;

        moveStartPosition = currentPosition; 
        
        moveDuration = deltaPosition.magnitude / ScaledMoveSpeed;
        
        moveTimer = 0;

		// Calc target angle
		float zAngle = DORVEZAMath.AngleWithVector(deltaPosition);
	
		// The elastic value restarts at 0 toward 1, and MoveCycle scales deltaPosition by it, so
		// any overshoot past 1 carries the holder beyond the target before it settles.
		movementElasticator.SetValue(0);
		movementElasticator.SetTarget(1);
	
		// Stops any earlier move by name so that only one MoveCycle runs; in Unity, stopping by
		// string reaches only coroutines started by string, so both calls use the name.
		StopCoroutine("MoveCycle");

		if(gameObject.activeInHierarchy && gameObject.activeSelf)
		{
	        StartCoroutine("MoveCycle");
		}
		else
		{
			Debug.LogError ("Mask can't start move cycle because it is inactive!");
		}
    }

    IEnumerator MoveCycle()
    {
        // Runs until 1.7 times the move duration has passed, giving the elastic value time to
        // settle, or until the mask is collected, which ends the move where it is.
        while (canBeCollected && MoveProgress < 1.7f)
        {
            moveTimer += Time.deltaTime;            
			movementElasticator.Update(Time.deltaTime);
			
			currentPosition = moveStartPosition + deltaPosition * movementElasticator.Value;
            
			SetPosition(currentPosition);
			
			// Waits one frame of unscaled time, so the motion keeps running while the time scale
			// changes; moveTimer and the elastic value still advance by scaled deltaTime.
			yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(Time.unscaledDeltaTime));			
        }
        
        OnTargetReached();
    }

    private void SetPosition (Vector2 position) {

        depthPosition = position;
        depthPosition.z = zDepth;

        transform.position = depthPosition;
    }
	
    private void LeaveGame()
    {
        Debug.Log("LEAVE GAME");
        destroyOnTargetReached = true;
        MovePosition(offscreenPosition);
    }

    private void OnTargetReached()
    {
        StopCoroutine("MoveCycle");
        
        // An ordinary hop just lets the next fall move the holder again; only the exit move
        // despawns it.
        if(!destroyOnTargetReached)
        {
            // resume movement
            canMove = true;
        }
        else
        {
			OnMaskDespawn();
        }
    }

    private void OnMaskDespawn()
    {
		canMove = true;

		KAMovingCollectable.MaskExists = false;
		
		Debug.Log("ON TARGET REACHED");
        PrefabPool.Destroy(KAMovingCollectable.maskInstance);
        
        KAMaskManager.OnMaskDespawn();
    }
    
    private Vector2 GetNewPosition (Vector2 oldPosition, float minDistanceAway = 0) {

		// The check compares squared distances, and a negative minimum counts as zero, so the
		// first random pick is accepted.
		float minDistanceAwaySqr = minDistanceAway >= 0 ? minDistanceAway * minDistanceAway : 0;

        Vector2 newPosition = oldPosition;

        int tries = 0;
        
        Vector2 delta;
        
        do
        {
            newPosition = DORVEZACollection.Random(moveLocations);

            tries ++;

            delta = newPosition - oldPosition;

        }
        while (delta.sqrMagnitude < minDistanceAwaySqr && tries < 999);

        return newPosition;
    }
	
	void OnTriggerEnter2D(Collider2D otherCollider) 
	{
		// disable mask collection when fireball
		if(CHGameManager.Ball.CurrentShape.IsFireball)		return;
		
		if(canBeCollected)
		{
			// Cleared first so that repeated trigger contacts collect only once; this also makes
			// MoveCycle stop at its current spot.
			canBeCollected = false;

            destroyOnTargetReached = false;
				
			currentMask.OnCollect(CHGameManager.Ball.CurrentShape);
		}
	}

    // to pause movement during ball explosions
    public void Reset(bool includeCount = false)
    {
        // Halts movement and puts the holder offscreen without touching the move counter.
        StopCoroutine("MoveCycle");
		
		currentPosition = offscreenPosition;

		SetPosition(currentPosition);
	}

	public static void ReattachMask()
	{
		if(maskInstance != null)
		{
			// Puts the mask back under the holder's maskParent at the local origin, turned 180
			// degrees about y.
			maskInstance.currentMask.ResetMaskTransform(maskInstance.maskParent);
		}
	}

	public static void ReturnToPool()
	{
		if(maskInstance != null)
		{
			PrefabPool.Destroy(maskInstance);
		}
	}
}
