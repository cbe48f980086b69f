/*
 * Runs a pooled coin that pops in with an elastic ease when spawned, turns steadily around Z, and
 * is removed after a set number of shape bounces. OnSpawn resets its lives and starts
 * SpawnEffectLoop, which advances a timer each frame and passes the clamped progress to
 * SetCoinSpawnProgress. OnDespawn resets that progress and stops the loop. SetCoinSpawner makes
 * the spawner both the target for collect and burn effects and the responder that KACollectable
 * notifies. Both collection and removal end by handing the object back to PrefabPool.
 */
using System.Collections;
using DORVEZA.Extensions.Transform_;
using DORVEZA;
using UnityEngine;

public class KACoin : KACollectable
{
    private float spinStartTime;
    private float spinOffsetTime;
    private float initialSpinDelay;

    private int currentLife;
    public float spinInterval = 4;
    public float spinDuration = 0.8f;
    private bool firstSpin = true;

    private int bouncesBeforeRemoved = 2;

    private float coinSpawnZ = -2;

    private float coinSpawnElasticZ = 3;
    private float coinSpawnElasticDuration = 0.8f;

    private float CoinSpawnElasticProgress
    {
        get { return Mathf.Clamp01(coinSpawnElasticTimer/coinSpawnElasticDuration); }
    }

    private KACoinSpawner coinSpawner;

    private float coinSpawnEase;
    private float coinSpawnElasticTimer;

    void Start()
    {
        SetCoinSpawnProgress(0);
        Setup();
    }


    #region object pool

    public void OnSpawn()
    {
        currentLife = bouncesBeforeRemoved;
        // The timer starts at zero or below, which holds the pop-in back by up to 0.15s depending
        // on height: y=0 gives -0.25, clamped to -0.15; y=14 gives -0.1; y=10 gives no delay.
        coinSpawnElasticTimer = Mathf.Clamp(-Mathf.Abs((transform.position.y - 10f) * 0.025f), -0.15f, 0);
        SetCoinSpawnProgress(0);
        // The coroutine is started by name so that the StopCoroutine call in OnDespawn can stop
        // it.
        StartCoroutine("SpawnEffectLoop");
    }

    public void OnDespawn()
    {
        SetCoinSpawnProgress(0);
        StopCoroutine("SpawnEffectLoop");
    }

    IEnumerator SpawnEffectLoop()
    {
        while (CoinSpawnElasticProgress < 1)
        {
            coinSpawnElasticTimer += Time.deltaTime;
            SetCoinSpawnProgress(CoinSpawnElasticProgress);
            yield return new WaitForSeconds(Time.deltaTime);
        }
        // Pins the final pose at full progress even if the loop body never ran.
        SetCoinSpawnProgress(1);
    }

    void SetCoinSpawnProgress(float progress01)
    {
        // At ease 0 the coin sits at Z = -2 + 3 = 1 with scale 0. At ease 1 it reaches Z = -2 with
        // scale 2.
        coinSpawnEase = DORVEZAEase.ElasticOut(progress01, 1, .34f);
        transform.SetZ(coinSpawnZ + DORVEZAMath.Lerp(coinSpawnElasticZ, 0, coinSpawnEase));
        transform.SetScale(coinSpawnEase * 2);
    }

    #endregion

    protected override void OnCollectComplete()
    {
        PrefabPool.Destroy(gameObject);
    }

    protected override void OnRemoveComplete()
    {
        PrefabPool.Destroy(gameObject);
    }

    #region Initialization & Setup

    public void SetCoinSpawner(KACoinSpawner coinSpawner)
    {
        this.coinSpawner = coinSpawner;
        SetResponder(coinSpawner);
    }

    private void Setup()
    {
        // Gives each coin a starting rotation that shifts diagonally across the screen. For
        // example, on a 1000x2000 screen a coin at screen point (500,1000) gets relative (0.5,1),
        // an offset of 0.5-1+1.8=1.3, and an extra -52 degrees.
        var spawnPosition = (Vector2)Camera.main.WorldToScreenPoint(transform.position);
        var screenShortSide = Mathf.Min(Screen.width, Screen.height);
        var spawnPositionRelative = spawnPosition / screenShortSide;
        spinOffsetTime = spawnPositionRelative.x - spawnPositionRelative.y + 1.8f;

        transform.localRotation *= Quaternion.Euler(0, 0, spinOffsetTime * -40);
    }

    #endregion

    void Update()
    {
        // Turns the coin at 90 degrees per second.
        transform.localRotation *= Quaternion.Euler(0, 0, Time.deltaTime*90);
    }


    protected override void OnCollect()
    {
        CreateOnCollectEffect();
        CHGameManager.CollectCoin();
    }

    protected override void CreateOnCollectEffect()
    {
        if (coinSpawner != null) { coinSpawner.CreateCollectEffect(transform.position); }
    }

    protected override void OnBurn()
    {
        CreateOnBurnEffect();
        CHGameManager.OnCoinBurn();
    }

    protected void CreateOnBurnEffect()
    {
        if (coinSpawner != null) { coinSpawner.CreateBurnEffect(transform.position, Quaternion.Euler(0, 90, transform.rotation.eulerAngles.z)); }
    }

    /// <summary>
    /// Returns true when the coin was removed. Remove reports to the responder, which takes the
    /// coin out of the spawner's list, so the spawner's bounce loop must not advance its index.
    /// With the default 2 lives, a coin survives one bounce and goes on the second.
    /// </summary>
    public bool LoseLife(int lifeAmount)
    {
        currentLife -= lifeAmount;
        if(currentLife <= 0)
        {
            Remove();
            return true;
        }
        return false;
    }
}
