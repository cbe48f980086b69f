/*
 * A coin-rush coin that holds still for 70% of each 2-second cycle, then eases through a turn
 * about Y. SetOffsetTime shifts each coin's phase by its parent's local position. On collection it
 * shows the spawner's effect, notifies the game manager if one exists, and counts the coin.
 */
using DORVEZA;
using DORVEZA.Extensions.Transform_;
using UnityEngine;

public class KARushCoin : KACollectable
{
    private float spinOffsetTime;
    /// <summary>
    /// The time into the cycle as a fraction in [0,1).
    /// </summary>
    private float spinProgress { get { return Mathf.Repeat(Time.time + spinOffsetTime, spinInterval) / spinInterval; } }
    private KACoinRushSpawner coinSpawner;

    private float spinInterval = 2;

    private float easedSpinProgress
    {
        get
        {
            var pauseDuration = 0.7f;
            if (spinProgress < pauseDuration)
            {
                return 0;
            }
            // For example, a spin progress of 0.85 gives (0.85-0.7)/0.3 = 0.5.
            var progress = (spinProgress - pauseDuration) / (1 - pauseDuration);
            return DORVEZAEase.QuadInOut(progress);
        }
    }

    private float spinAngle;

    protected override void OnCollectComplete()
    {
        PrefabPool.Destroy(gameObject);
    }

    protected override void OnRemoveComplete()
    {
        PrefabPool.Destroy(gameObject);
    }

    public void SetCoinSpawner(KACoinRushSpawner coinSpawner)
    {
        this.coinSpawner = coinSpawner;
    }

    public void SetOffsetTime()
    {
        // Needs a parent. For example, a parent at local (5,10) gives 0.4 - 0.2 = 0.2 seconds of
        // offset.
        spinOffsetTime = transform.parent.localPosition.y * .04f + transform.parent.localPosition.x * -.04f;
    }

    void Update()
    {
        spinAngle = Mathf.Lerp(180,360, easedSpinProgress);
        // Angles above 270 are folded back by 180, so the visible angle runs from 180 to 270, then
        // from 90 to 180. For example, an eased progress of 0.75 gives 315, which becomes 135.
        if (spinAngle > 270)
        {
            spinAngle -= 180;
        }
        transform.localRotation = Quaternion.Euler(0, spinAngle, -90);
    }

    protected override void OnCollect()
    {
        CreateOnCollectEffect();
        if (Singleton<CHGameManager>.Exists)
        {
            CHGameManager.CollectRushCoin();
        }
        // The counter increases even when no game manager exists.
        KACoinRushManager.RushCoinsCollected++;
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

    }


}
