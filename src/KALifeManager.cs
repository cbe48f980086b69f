using UnityEngine;
using System;

public static class KALifeManager
{
	private static int lifeMaxCount = 3;
	private static int lifeCount = 3;
	private static float lifeRecoveryInterval = 300f; // 5 minutes
	private static float lifeFullRecoveryDuration = 60f * 60f * 3f; // 3 hours

	private static DateTime rechargeStartTime = new DateTime(1970, 1, 1);
	
	private static DateTime RechargeDate = new DateTime(9999, 1, 1);
	
	private static bool unlimitedMode = false;
	private static bool canLivesRecover = false;

	private static KALifeManagerHelper lifeManagerHelper = null;
	private static string dataKey = "__kaLMdt";
	private static string lifeCountDataKey = "__kaLMlc";
	private static string rechargeDateKey = "__kano_lifemanager_recharge_date";

	public delegate void KALifeManagerEvent();
	public static event KALifeManagerEvent OnLifeCountChanged;
	public static event KALifeManagerEvent OnLivesEmpty;
	public static event KALifeManagerEvent OnLivesRestored;

	public static bool CanLivesRecover { get { Initialise(); return canLivesRecover; } }
	public static bool HasAllLives { get { Initialise(); if( KASettings.FullGame ) { return true; } return lifeCount == lifeMaxCount; } }
	
	
	public static DateTime RechargeStartTime { get { Initialise(); return rechargeStartTime; } }
	
	public static TimeSpan TimeUntilNextLife 
	{ 
		get
		{ 
			Initialise();
			TimeSpan lastUsedTime = TimeSinceLastUse;
			TimeSpan rechargeTimeSpan = new TimeSpan(0, 0, (int)lifeRecoveryInterval);
			TimeSpan timeUntilNextLife = rechargeTimeSpan.Subtract(lastUsedTime);
			
			// If there is less than 0 seconds before a new life then recount as this means this is the last
			// recorded time the life manager was accessed. If we have an outstanding life
			// on this check then we should give them this life and check recharge
			if (timeUntilNextLife.TotalSeconds <= 0)
			{
				UpdateLifeCount ();
			}
			return timeUntilNextLife;	
		} 
	}

	
	
	public static TimeSpan TimeUntilAllLivesRestored
	{ 
		get
		{ 
			Initialise();
			TimeSpan lastUsedTime = TimeSinceLastUse;
			TimeSpan rechargeTimeSpan = new TimeSpan(0, 0, (int)lifeRecoveryInterval * (lifeMaxCount - lifeCount));
			TimeSpan timeUntilAllRestored = rechargeTimeSpan.Subtract(lastUsedTime);
			
			
			// We dont need to do the auto refilling check because this method is not critical to times it was used
			// They is really just a nice to have - like showing a message of when all lives will restore
			return timeUntilAllRestored;	
		} 
	}
	
	public static TimeSpan TimeUntilAllLivesRecovered { get { Initialise(); return RechargeDate.Subtract(System.DateTime.Now); } }
	
	public static bool HasFullyRecharged { get { Initialise(); return System.DateTime.Now.CompareTo(RechargeDate) > 0; } }
	
	
	private static TimeSpan TimeSinceLastUse { get { Initialise(); return System.DateTime.Now.Subtract(rechargeStartTime); } }
	
	
	private static TimeSpan TimeUntilRechargeComplete { get { Initialise(); return RechargeDate.Subtract(System.DateTime.Now); } }
	
	
	private static TimeSpan FullRechargeTimeSpan { get { return new System.TimeSpan(0, 0, (int)lifeFullRecoveryDuration); } }
	
	
	public static bool IsUnlimited { get { Initialise(); return unlimitedMode; } }
	
	public static bool HasLives { get { Initialise(); return lifeCount > 0; } }

	public static bool IsRecovering { get { return TimeUntilAllLivesRecovered.TotalSeconds > 0; } }

	public static float ProgressToNextLife { get { 
			Initialise();
			if(lifeCount >= lifeMaxCount){
				return 0;
			}
			float remainingTimeInSeconds = (float)TimeUntilNextLife.TotalSeconds;
			return Mathf.Clamp01(remainingTimeInSeconds / lifeRecoveryInterval);
		} }
	
	public static int Count
	{ 
		get
		{ 
			Initialise();
			UpdateLifeCount();
			if( KASettings.FullGame )
			{
				return lifeMaxCount;
			}
			return lifeCount; 
		} 
	}
	

	
	public static bool UseLife()
	{
		Initialise();
		if( KASettings.FullGame ){ return true; } 
			
		UpdateLifeCount();
	
		if (HasLives)
		{		
			ConsumeLife();
			return true;
		}
		return false;
	}
	

	
	private static void ResetLifeRechargeTime()
	{
		// A NEW START DATE FOR RECHARGE SEQUENCE, done while we are at full lives
		RechargeDate = new DateTime(9999, 1, 1); // reset the recharge time
		Save ();
	}
	
	private static void SetLiveRechargeTime()
	{
		RechargeDate = System.DateTime.Now.Add(FullRechargeTimeSpan); // set the new recharge time to now + the recovery time FOR ALL LIVES
	}
	
	
	private static void ConsumeLife()
	{
		Initialise();
		
		if (lifeCount > 0)
		{
			KAStats.TotalLivesUsed++;

            lifeCount = Mathf.Clamp(lifeCount - 1, 0, lifeMaxCount);
			// IF the lifeCount is zero, then we need to set the RECHARGE WAIT date/time
			if( lifeCount == 0 )
			{
				Debug.Log("Set rechargeStartTime to NOW! 8=8=8=8==8=8=8=8=8=8==8=8=8=8=8=8=8=8==8=8==8=8=8" );
				// Set the start time at which this refilling started - we will
				// use this time to know when to give the player his first life back and when
				// all lives are fully recovered
				rechargeStartTime = DateTime.Now;
				UpdateRechargeDateIfSooner();
			}
			UpdateLifeCount();

			BeginLifeRecharge ();
			
			LifeCountChanged();
		}
		else
		{
			Debug.LogError("Consume life failed because has no lives");
		}
    }
	
	
	
	private static void UpdateRechargeDateIfSooner()
	{
		// CHECK if our proposed recharge time is sooner than the *last* recorded recharge date
		// IF it is - THEN update the date we have stored
		DateTime proposedRechargeTime = System.DateTime.Now.Add(FullRechargeTimeSpan);
		
		if( proposedRechargeTime.CompareTo( RechargeDate ) < 0 )
		{
			Debug.Log("ProposedRechargeDate is SOONER");
			RechargeDate = proposedRechargeTime;
			Save();
			
			RegisterLifeNotifications();
			
		}
	}

	
	private static void RegisterLifeNotifications()
	{
		Debug.Log(string.Format("RegisterLifeNotifications -- NotEditor? {0}  NotificationsDisabled? {1}  SettingsModalNotDisplayedYet? {2}", !Application.isEditor, !DORVEZA.Notify.Manager.NotificationsEnabled, !KANotificationSettingsModal.HasBeenDisplayed));
		KASettings.DisplayNotificationSettingsModalOnGameComplete = false;
        if(!Application.isEditor && !DORVEZA.Notify.Manager.NotificationsEnabled && !KANotificationSettingsModal.HasBeenDisplayed)
		{
         	KASettings.DisplayNotificationSettingsModalOnGameComplete = true;
			Debug.Log("RegisterLifeNotifications - KASettings.DisplayNotificationSettingsModalOnGameComplete = true");
		}
		else if(DORVEZA.Notify.Manager.NotificationsEnabled)
		{		
			KANotification.RemoveLifeRecoveryNotifications();
			KANotification.RegisterLivesRecovered();
			KANotification.RegisterReminderNotification();
			KANotification.RegisterFutureReminderNotification();
			Debug.Log("RegisterLifeNotifications - Registered");
		}
		else
		{
			Debug.Log("NOTIFICATIONS CANNOT BE REGISTERED, THEY ARE DISALLOWED");
		}
	}

	public static void SetupLifeNotifications()
	{
		Debug.Log("LifeManager.SetupLifeNotifications()");
		RegisterLifeNotifications ();
	}

	
	private static void BeginLifeRecharge()
	{				
		if (lifeCount == 0)
		{
			UpdateRechargeDateIfSooner();
		}
	}
	
	
	// Update what lives the player has, based on timings etc	
	public static void UpdateLifeCount()
	{
		Initialise();

		if (lifeCount >= lifeMaxCount)
		{		
			SetLifeCount(lifeMaxCount);
			return;
		}
		
		TimeSpan timeUntilRecovered = TimeUntilAllLivesRecovered;
		
		if (lifeCount == lifeMaxCount)
		{
			Debug.Log("Lives are fully restored so clear any future recovery date");
			ResetLifeRechargeTime();
		}
		
		if ( !canLivesRecover && lifeCount == 0)
		{
			BeginLifeRecharge(); // this will start the recharge process
		}
		
		if( HasFullyRecharged )
		{
			SetLifeCount(lifeMaxCount);
			Debug.Log("Lives HasFullyRecharged");
			LifeCountChanged();
		}
		
		if(canLivesRecover)
		{ 
			if(timeUntilRecovered.TotalSeconds < 0)
			{
				// All lives restored
				SetLifeCount(lifeMaxCount);
				canLivesRecover = false;
			}
		}
	}
	
	
	private static void SetLifeCount(int newLifeCount)
	{
		lifeCount = newLifeCount;
	}
	
	public static void RestoreLives()
	{
		SetLifeCount(lifeMaxCount);
		LifeCountChanged();
	}
	
	public static void Save()
	{
		DORVEZABasicData.SetString(dataKey, rechargeStartTime.ToString());
		DORVEZABasicData.SetString(rechargeDateKey, RechargeDate.ToString());
		DORVEZABasicData.SetInt(lifeCountDataKey, lifeCount);
        DORVEZABasicData.Save();
	}
	
    private static void Load()
	{
		string savedRechargeStartTime = DORVEZABasicData.GetString(dataKey, string.Empty);
		
		string storedTimeString = DORVEZABasicData.GetString(rechargeDateKey, string.Empty);

		DateTime tempStore;
		if (DateTime.TryParse(storedTimeString, out tempStore))
		{
			RechargeDate = tempStore;
		}
		
		int loadedLifeCount = DORVEZABasicData.GetInt(lifeCountDataKey, lifeMaxCount);

		lifeCount = loadedLifeCount;

		if (!string.IsNullOrEmpty(savedRechargeStartTime)) 
		{	
			rechargeStartTime = System.DateTime.Parse(savedRechargeStartTime);
		}	
		
		canLivesRecover = lifeCount == 0;

		UpdateLifeCount();
	}

	private static bool initialised = false;
	
	public static void Initialise() 
	{
		if( !initialised )
		{
			initialised = true;
			if (lifeManagerHelper == null)
			{
				GameObject go =	new GameObject("LifeManagerHelper");
				lifeManagerHelper = go.AddComponent<KALifeManagerHelper>();
			}
			Load();
		}
	}
	
	public static string GetSimpleMessage()
	{
		UpdateLifeCount();
		return string.Format("{0}/{1} Lives", lifeCount, lifeMaxCount);
	}
	
	public static void GetFreeLife()
	{		
		lifeCount = Mathf.Clamp(lifeCount + 1, 0, lifeMaxCount);
		LifeCountChanged();
	}
	
	public static void GetLifeRefill()
	{
		SetLifeCount(lifeMaxCount);
		LifeCountChanged();
	}
	
	static void LifeCountChanged()
	{	
		TriggerLifeCountChanged();

		if (lifeCount == 0) 
		{
			Debug.Log("Life Count is zero, so recharge – UNLESS – we are already recharging" );
			TriggerOnLivesEmpty();
		}
		if (lifeCount == lifeMaxCount)
		{
			ResetLifeRechargeTime();
		}
		
		if(canLivesRecover && lifeCount == lifeMaxCount)
		{
			Debug.Log ("LifeCountChanged - canLivesRecover = FALSE, rechargeStartTime = ( 01/01/1970 )");
			canLivesRecover = false;
			rechargeStartTime = new DateTime(1970, 1, 1);
			TriggerOnLivesRestored();
		}
		
		Save ();
	}

	private static void TriggerOnLivesEmpty()
	{
		if (OnLivesEmpty != null) 
		{
			OnLivesEmpty();
		}
	}

	private static void TriggerOnLivesRestored()
	{
		if (OnLivesRestored != null) 
		{
			OnLivesRestored();
		}
	}

	private static void TriggerLifeCountChanged()
	{
		if (OnLifeCountChanged != null) 
		{
			OnLifeCountChanged();
		}
	}
}
