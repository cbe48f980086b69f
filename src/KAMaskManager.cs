/*
 * Keeps static state that decides when a mask is summoned. When fewer than four shapes are alive,
 * a countdown of bounces starts; each shape bounce lowers it and updates the on-screen counter,
 * and at zero the game manager is asked to summon a mask. A mask that leaves uncollected restarts
 * the countdown. A used mask raises SummonCount, advances the mask material and rechecks the shape
 * count, so later countdowns run longer.
 */
using UnityEngine;

public class KAMaskManager : Singleton<KAMaskManager> 
{
	public KAMaskCountdownEffect maskCountdownEffect;
    
    public static bool IsActive { get; private set; }
    public static bool IsEquipped { get; private set; }

    public static bool CountdownActive { get; private set; }
    public static int Countdown { get; private set; }

    private static int countdownRangeMin = 8;
    private static int countdownRangeMax = 16;
    private static int countdownConsecutiveIncrement = 10;

    public static int SummonCount { get; private set; }

    private static int countdownWarningAmount = 4;

    /// <summary>
    /// Rises from 0 to 1 over the last four bounces: Countdown 4 gives 0, 3 gives 0.25, 1 gives
    /// 0.75 and 0 gives 1; any value above 4 gives 0.
    /// </summary>
    public static float CountdownWarningProgress
    {
        get {
            if(Countdown > countdownWarningAmount)   return 0f;

            return (countdownWarningAmount - Countdown) / (float)countdownWarningAmount;
        }
    }

    public static string DebugString
    {
        get {
            return string.Format("IsActive: {0}, Equipped: {1}, CountdownActive: {2}, Countdown: {3}, SummonCount:{4}", IsActive, IsEquipped, CountdownActive, Countdown, SummonCount);
        }
    }

    public static void Reset()
    {
        IsEquipped = false;
        IsActive = false;
        CountdownActive = false;
        // -1 means no countdown yet, and StartSpawnCountdown replaces any negative value.
        Countdown = -1;
        SummonCount = 0;
    }

    public static void OnShapeCountChanged()
    {
        if( CHGameManager.Ball.AliveShapeCount < 4 && !IsActive )
        {
            Debug.Log(string.Format("Start mask spanwing countdown if IsActive == false - IsActive: {0}, && CountdownActive:{1}", IsActive, CountdownActive));
            StartSpawnCountdown();
        }
    }

    public static void OnShapeBounce()
    {
        if(CountdownActive && !IsActive)
        {
            Countdown -= 1;
            Singleton<KAMaskManager>.Instance.UpdateCountdownEffect();
            
            if(Countdown <= 0)
            {
                CountdownActive = false;

                SpawnMask();
            }
        }
    }

    private void UpdateCountdownEffect()
    {
        maskCountdownEffect.SetBouncesRemaining(Countdown);
    }

    private void CompleteCountdownEffect()
    {
        maskCountdownEffect.Stop();
    }

    public static void OnMaskEquipped()
    {
        KAMaskManager.IsEquipped = true;

        if (Singleton<KAMaskManager>.Exists)
        {
            Singleton<KAMaskManager>.Instance.CompleteCountdownEffect();
        }

    }

    public static void OnMaskComplete()
    {
        CountdownActive = false;
        IsActive = false;
        IsEquipped = false;
        // A large value with the countdown stopped means no bounce can trigger a spawn until
        // OnShapeCountChanged starts a new countdown.
        Countdown = 9999;
        SummonCount += 1;

        Debug.Log("OnMaskComplete");
        
        KAMovingCollectable.MaterialIndex++;

        OnShapeCountChanged();
    }

    public static void OnMaskDespawn()
    {
        IsActive = false;

        StartSpawnCountdown();
    }

    private static void StartSpawnCountdown()
    {
        // Random.Range with ints excludes the maximum, giving 8 to 15 bounces plus 10 for each
        // completed mask; after two masks that is 28 to 35.
        int newCount = UnityEngine.Random.Range(countdownRangeMin, countdownRangeMax) + countdownConsecutiveIncrement * KAMaskManager.SummonCount;
        
        // A countdown that is already running is only shortened, never extended, unless it still
        // holds the negative reset value.
        if(CountdownActive)
        {
            Debug.Log(string.Format("countdown is already active - Current:{0} New:{1} Replace:{2}", Countdown, newCount, newCount < Countdown));

            if(Countdown < 0)
            {
                Countdown = newCount;
            }
            else if(newCount < Countdown)
            {
                Countdown = newCount;
            }
        }
        else
        {
            Debug.Log("Countdown inactive, setting coutndown to " + newCount);
            Countdown = newCount;
        }
        
        CountdownActive = true;
    }

    private static void SpawnMask()
    {
        if(!IsActive)
        {
            IsActive = true;
            
            CHGameManager.SummonMask();
        }
    }

	/// <summary>
	/// Indices 0 to 3 map to the four mask pools, and any other index returns null.
	/// </summary>
	public static KAMask GetMaskInstanceWithIndex(int index)
	{
		if(index == 0)		return PrefabManager.Mask1Pool.GetInstance();

		if(index == 1)		return PrefabManager.Mask2Pool.GetInstance();
		
		if(index == 2)		return PrefabManager.Mask3Pool.GetInstance();		
		
		if(index == 3)		return PrefabManager.Mask4Pool.GetInstance();

		return null;
	}
}
