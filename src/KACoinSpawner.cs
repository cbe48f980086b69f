/*
 * A singleton that places coin formations and manages their lifetime in response to game manager
 * events. Formations are chosen by difficulty, coins come from a PrefabPool, and live coins are
 * tracked in activeCoins. The spawner is each coin's responder, so coins that are collected or
 * removed report back, and once the list empties spawnOnNextBounce is set. On each shape bounce it
 * does one of three things: clears coins after the game has ended, spawns a pending formation, or
 * takes one life from every active coin. Tutorial completion spawns the first formation.
 */
using System.Collections.Generic;
using System.Linq;
using DORVEZA;
using UnityEngine;

public class KACoinSpawner : Singleton<KACoinSpawner>, ICollectResponder
{
    public KACoin coinPrefab;
    public List<KACoinFormation> formations = new List<KACoinFormation>();
    private PrefabPool<KACoin> coinPool;
    private int highestDifficulty = 0;

    private bool spawnOnNextBounce;
    private bool removeOnNextBounce;
    private bool triggerTiltToCollect;

    [SerializeField]
    private int __editorActiveFormationIndex = -1;

    public int EditorActiveFormationIndex {get { return __editorActiveFormationIndex; }}

    List<KACoin> activeCoins = new List<KACoin>();

    void Awake()
    {

        // These are static events, and OnDestroy unsubscribes from each one so a destroyed spawner
        // is not called.
        CHGameManager.OnTutorialComplete += HandleOnTutorialComplete;
        CHGameManager.OnGameComplete += HandleOnGameComplete;
        CHGameManager.OnPreGameQuit += HandleOnPreGameQuit;
        CHGameManager.OnShapeBounced += HandleOnShapeBounced;

        coinPool = new PrefabPool<KACoin>(coinPrefab);

        // highestDifficulty starts at 0, so negative difficulties never lower it.
        foreach (var formation in formations)
        {
            highestDifficulty = Mathf.Max(highestDifficulty, formation.difficulty);
        }
    }

    void HandleOnPreGameQuit()
    {
        HandleOnGameComplete();
    }

    void OnDestroy()
    {
        CHGameManager.OnTutorialComplete -= HandleOnTutorialComplete;
        CHGameManager.OnGameComplete -= HandleOnGameComplete;
        CHGameManager.OnShapeBounced -= HandleOnShapeBounced;
        CHGameManager.OnPreGameQuit -= HandleOnPreGameQuit;
    }

    #region Static Methods

    public static void RemoveCoins()
    {
        // Does nothing when no spawner instance exists.
        if (instance != null)
        {
            Singleton<KACoinSpawner>.Instance.RemoveAllCoins();
        }
    }

    #endregion

    #region Events

    void HandleOnGameComplete()
    {
        RemoveAllCoins();
        // The next bounce clears coins once more and resets this flag instead of spawning.
        removeOnNextBounce = true;
    }

    void HandleOnShapeBounced()
    {
        // During the tutorial's coin-collect stage with suppression on, a pending spawn is held.
        // The flag stays set, and the bounce neither removes coins nor costs them lives.
        if (KATutorialManager.SuppressCoinSpawning && spawnOnNextBounce && KATutorialManager.TutorialStage == KATutorialStage.CoinCollect)
        {
            Debug.Log("SuppressCoinSpawning");
            return;
        }

        if (removeOnNextBounce)
        {
            removeOnNextBounce = false;
            RemoveAllCoins();
        }
        else if (spawnOnNextBounce)
        {
            ReceiveSpawnFormationOnNextBounce();
        }
        else
        { 
            var i = 0;
            // i advances only when a coin survives. A removed coin is taken out of activeCoins
            // through OnRemoved, so the next coin moves into slot i. For example, coins [A,B] with
            // 1 life each: A goes, the list becomes [B] with i still 0, then B goes. The empty
            // list then requests a new formation.
            while (i < activeCoins.Count)
            {
                var coin = activeCoins[i];
                if (!coin.LoseLife(1)) { i++; }
            }
        }
    }

    void HandleOnTutorialComplete()
    {
        SpawnRandomFormation();
    }

    #endregion

     #region Spawning

    void SpawnRandomFormation()
    {
        // Allows at most one level above the highest formation. For example, with a highest
        // difficulty of 3, a level of 2 gives 2 and a level of 10 gives 4.
        var maximumDifficulty = Mathf.Min(highestDifficulty + difficultyRange, CHGameManager.DifficultyLevel);

        if (KATutorial.Message_TiltToCollect && KATutorial.Message_AvoidFireball)
        {
            Debug.Log("CAPPED COIN SPAWNER DUE TO INITIAL FIREBALL!");
            // Capped to difficulty 0 when both tutorial messages are set.
            maximumDifficulty = Mathf.Min(maximumDifficulty, 0);
        }

        var formation = GetRandomFormationWithDifficulty(maximumDifficulty);

        if (formation != null)
        {
            if (formation.difficulty >= 1)
            {
                CHGameManager.OnTiltCoinFormationSpawned();
            }
            currentDifficulty = Mathf.Max(currentDifficulty, formation.difficulty);
            SpawnFormation(formation);
        }
        else
        {
            // When no formation fits, the spawner retries on the next bounce.
            RegisterSpawnFormationOnNextBounce();
        }
    }

    #endregion

    void SpawnFormation(KACoinFormation formation)
    {
        activeCoins.Clear();
        foreach (var coinSpawnPoint in formation.coinPositions)
        {
            SpawnCoin(coinSpawnPoint);
        }
    }

    void SpawnCoin(Vector3 position)
    {
        // Positions are the formation's saved world positions, and rotation comes from the prefab.
        var coin = coinPool.GetInstance(position, coinPrefab.transform.rotation);

        DynamicObjects.Add(coin);

        // Registers this spawner as responder, which the life-loss and collection bookkeeping
        // depend on.
        coin.SetCoinSpawner(this);
        activeCoins.Add(coin);
    }

    public void CreateCollectEffect(Vector3 position)
    {
        OmniEmitterManager.EmitWithData("CoinCollectEffect", position);
    }

    public void CreateBurnEffect(Vector3 position, Quaternion rotation)
    {
        OmniEmitterManager.EmitWithData("CoinBurnEffect", position, rotation);
    }



    KACoinFormation GetRandomFormationWithDifficulty(int maximumDifficulty = 0)
    {
        // Accepts difficulties from maximumDifficulty minus difficultyRange up to
        // maximumDifficulty. For example, a maximum of 2 accepts 1 and 2.
        var validFormations = formations
            .Where(x => x.difficulty <= maximumDifficulty
                && x.difficulty >= maximumDifficulty - difficultyRange)

            .ToList();

        if (validFormations.Count == 0) { return null; }
        if (validFormations.Count == 1) { return validFormations[0]; }


        // The stored index refers to the filtered list, not to formations, and is overwritten on
        // every multi-candidate pick.
        previousCoinFormationIndex = DORVEZARandom.RandomIndex(validFormations.Count, 0, previousCoinFormationIndex);
        return validFormations.ElementAt(previousCoinFormationIndex);
    }

    #region Gizmos

    /// <summary>
    /// Outlines in yellow the wedge 90 degrees plus or minus arcAngle, between radius arcMinLength
    /// and arcMaxLength in this transform's space. The inner and outer edges are drawn as two
    /// straight segments meeting at the center line.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;

        var innerLeft = transform.TransformPoint(DORVEZAMath.Vector3WithAngle(-arcAngle + 90, arcMinLength));
        var outerLeft = transform.TransformPoint(DORVEZAMath.Vector3WithAngle(-arcAngle + 90, arcMaxLength));
        var innerRight = transform.TransformPoint(DORVEZAMath.Vector3WithAngle(+arcAngle + 90, arcMinLength));
        var outerRight = transform.TransformPoint(DORVEZAMath.Vector3WithAngle(+arcAngle + 90, arcMaxLength));

        var innerCenter = transform.TransformPoint(Vector3.up * arcMinLength);
        var outerCenter = transform.TransformPoint(Vector3.up * arcMaxLength);

        Gizmos.DrawLine(innerLeft, innerCenter);
        Gizmos.DrawLine(innerRight, innerCenter);

        Gizmos.DrawLine(innerLeft, outerLeft);
        Gizmos.DrawLine(innerRight, outerRight);

        Gizmos.DrawLine(outerLeft, outerCenter);
        Gizmos.DrawLine(outerRight, outerCenter);
    }

    #endregion

    #region KACollectResponder callbacks

    Vector3 GetSpawnPosition()
    {
        var angle = 90 + DORVEZARandom.Spread(arcAngle);
        var distance = Random.Range(arcMinLength, arcMaxLength);

        return DORVEZAMath.Vector3WithAngle(angle, distance);
    }

    void DidCollectCoin(KACoin coin)
    {
        if (activeCoins.Remove(coin))
        {
            if (activeCoins.Count == 0) { RegisterSpawnFormationOnNextBounce(); }
        }
    }

    /// <summary>
    /// removeEffect is false when a coin is burned, so burned coins emit no despawn effect.
    /// </summary>
    void RemoveCoin(KACoin coin, bool removeEffect = true)
    {
        if(removeEffect)
        {
            OmniEmitterManager.EmitWithData("CoinDespawnEffect", coin.transform.position);
        }
        if (activeCoins.Remove(coin))
        {
            if (activeCoins.Count == 0) { RegisterSpawnFormationOnNextBounce(); }
        }
    }

    private float arcAngle = 20;
    private float arcMinLength = 6.2f;
    private float arcMaxLength = 15.24f;
    private int difficultyRange = 1;
    private int currentDifficulty = -1;
    private int previousCoinFormationIndex = -1;

    void RegisterSpawnFormationOnNextBounce()
    {
        spawnOnNextBounce = true;
    }

    void ReceiveSpawnFormationOnNextBounce()
    {
        spawnOnNextBounce = false;
        SpawnRandomFormation();
    }

    #endregion

    /// <summary>
    /// Finds every active KACoin in the scene, not only tracked ones, and returns each to the pool
    /// directly. This skips Remove, so no responder callbacks run and no new formation is
    /// requested.
    /// </summary>
    private void RemoveAllCoins()
    {
        var liveCoinArray = FindObjectsOfType<KACoin>();
        foreach (var coin in liveCoinArray)
        {
            Debug.Log("RemoveCOin: " + coin.name);
            PrefabPool.Destroy(coin);
        }

        activeCoins.Clear();
    }

    #region KACollectResponder

    public void OnCollected(KACollectable collectable)
    {
        var coin = collectable as KACoin;
        if (coin != null) { DidCollectCoin(coin); }
    }

    public void OnRemoved(KACollectable collectable, bool removeEffect = true)
    {
        var coin = collectable as KACoin;

        if (coin != null)
        {
            RemoveCoin(coin, removeEffect);

            // CHGameManager.OnCoinDespawn is likewise skipped for burned coins.
            if (removeEffect)
            {
                CHGameManager.OnCoinDespawn();
            }
        }
    }

    #endregion
}
