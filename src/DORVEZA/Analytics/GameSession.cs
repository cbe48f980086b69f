/*
 * Tracks one play session at a time and turns it into analytics segmentation data. The static
 * StartSession, EndSession, PauseSession and UnpauseSession calls act on the single instance held
 * in CurrentGameSession, which each new GameSession claims in its constructor. An instance moves
 * from Start through any number of Pause/Unpause calls to End, which stamps the end time, marks it
 * inactive and completed, and increments two counters persisted through DORVEZABasicData.
 * Subclasses hook in through the virtual OnStart, OnEnd, OnPause and OnUnpause methods and can
 * extend AddDataToDictionary.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DORVEZA.Extensions.Dictionary_;


namespace DORVEZA.Analytics
{
		public class GameSession : ISegmentable, ISegmentableFilter, IPauseable
		{
			private bool isPaused = false;
			/// <summary>
			/// SessionStartRestart and SessionEndRestart hold the same string, so a start action
			/// and an end action can both read restart.
			/// </summary>
			public static readonly string SessionStartPlay = "play";
			public static readonly string SessionStartRestart = "restart";

			public static readonly string SessionEndComplete = "complete";
			public static readonly string SessionEndRestart = "restart";
			public static readonly string SessionEndQuit = "quit";

			public static class Keys
			{
				public static readonly string StartAction = "start_action";
				public static readonly string EndAction   = "end_action";
				public static readonly string StartTime   = "start_time";
				public static readonly string EndTime     = "end_time";
				public static readonly string Duration    = "duration";
				public static readonly string ActiveDuration = "active_duration";
				public static readonly string InterruptCount      = "interrupt_count";
				public static readonly string BestScore = "best_score";
			
				public static readonly string TotalGameCount     = "total_game_count";
				public static readonly string TotalSessionCount   = "total_session_count";
		}

		/// <summary>
		/// Called once, to reset the counts.
		/// </summary>
		public static void Initialize(){
			Initialise ();
		}

		/// <summary>
		/// Zeroes the persisted session count and drops the current session, but leaves the
		/// persisted game count as it is. Analytics.Manager.Init calls this.
		/// </summary>
		public static void Initialise()
		{
			TotalSessionCount = 0;
			CurrentGameSession = null;
		}

		/// <summary>
		/// Refuses with an error log while the current session is still active; a finished or
		/// missing session is simply replaced.
		/// </summary>
		public static void StartSession(string sessionStartAction){
			if( CurrentGameSession != null && CurrentGameSession.IsActive ) {
				Debug.LogError("GameSession - A session is already active.");
				return;
			}

			// The constructor stores the new object in CurrentGameSession, so no assignment is
			// needed here.
			GameSession session = new GameSession();
			session.Start( sessionStartAction );


		}
		
		public static void EndSession(string sessionEndAction, bool isBestScore = false){
			if( CurrentGameSession == null || !CurrentGameSession.IsActive ) {
				Debug.LogError("GameSession - There is not active GameSession");
				return;
			}
			CurrentGameSession.End( sessionEndAction, isBestScore );
		}
		
		public static void PauseSession(){
			if( CurrentGameSession != null ) {
				CurrentGameSession.Pause();
			}
		}
		
		public static void UnpauseSession(){
			if( CurrentGameSession != null ) {
				CurrentGameSession.Unpause();
			}
		}

		private static readonly string DataKey_TotalGameCount = "dorveza_gamesession_total_game_count";
		private static readonly string DataKey_TotalSessionCount = "dorveza_gamesession_total_session_count";
		/// <summary>
		/// Both totals live in PlayerPrefs, so they survive restarts, and each write is saved at
		/// once. Reading a missing key stores 0 first.
		/// </summary>
		public static int TotalGameCount
		{
			get { return DORVEZABasicData.GetInt(DataKey_TotalGameCount, 0); }
			private set{ DORVEZABasicData.SetInt(DataKey_TotalGameCount, value); DORVEZABasicData.Save(); }
		}

		public static int TotalSessionCount
		{
			get{ return DORVEZABasicData.GetInt(DataKey_TotalSessionCount, 0); }
			private set{ DORVEZABasicData.SetInt(DataKey_TotalSessionCount, value); DORVEZABasicData.Save(); }
		}

		/// <summary>
		/// It stays set to the last session after that session ends, until Initialise clears it or
		/// another GameSession is constructed.
		/// </summary>
		public static GameSession CurrentGameSession{
			get;
			protected set;
		}

		public bool IsActive {
			get;
			private set;
		}

		public bool IsCompleted {
			get;
			private set;
		}

		/// <summary>
		/// OnPauseStateChange runs only when the value really changes, and before the field is
		/// updated, so setting the same value twice does nothing.
		/// </summary>
		public bool IsPaused
		{
			get{ return isPaused; }
			set
			{
				if( isPaused != value )
				{
					OnPauseStateChange( value );
					isPaused = value;
				}
			}
		}

		protected DateTime sessionStartTime;
		protected DateTime sessionEndTime;
		private DateTime sessionLastActiveTime;
		protected TimeSpan sessionActiveDuration;
		protected string sessionStartAction;
		protected string sessionEndAction;
		protected int    sessionInterruptCount;

		protected bool	 bestScoreSession;
			
		/// <summary>
		/// Only meaningful after End; while the session is active it logs an error and returns
		/// zero.
		/// </summary>
		protected TimeSpan sessionDuration{
			get{
				if( IsActive)
				{
					Debug.LogError( "GameSession.sessionDuration cannot be accessed, the session is still active" );
					return new TimeSpan(0);
				}
				else
				{ 
					return sessionEndTime.Subtract( sessionStartTime );
				}
			}
		}

		/// <summary>
		/// Does nothing while the session is inactive. Pausing records the current time in
		/// sessionLastActiveTime; unpausing adds the time elapsed since that mark to
		/// sessionActiveDuration.
		/// </summary>
		private void OnPauseStateChange( bool newPauseState )
		{
			if( newPauseState && IsActive)
			{
				sessionLastActiveTime = DateTime.Now;
			}
			else if( !newPauseState && IsActive)
			{
				UpdateSessionActiveDuration();
			}
		}

		private void UpdateSessionActiveDuration()
		{
			sessionActiveDuration = sessionActiveDuration.Add( DateTime.Now.Subtract( sessionLastActiveTime ));
		}
			
		public GameSession()
		{
			sessionInterruptCount   = 0;
			sessionActiveDuration   = new TimeSpan(0);
			CurrentGameSession   = this;
		}

		public void Start(string sessionStartAction)
		{
			this.sessionStartAction = sessionStartAction;
			this.sessionStartTime   = DateTime.Now;
			this.sessionLastActiveTime = DateTime.Now;
			this.IsActive		    = true;

			OnStart();
		}

		public void End (string sessionEndAction, bool isBestScore = false)
		{
			this.sessionEndAction = sessionEndAction;
			this.sessionEndTime	  = DateTime.Now;
			this.bestScoreSession = isBestScore;
			if( !IsPaused )
			{
				UpdateSessionActiveDuration();
			}
			
			Debug.Log ("GameSessionEnd: ActiveTime... " + sessionActiveDuration.TotalSeconds );

			// Set while IsActive is still true, so OnPauseStateChange takes its active branch;
			// after IsActive turns false it would do nothing.
			IsPaused = true;
			IsActive   = false;
			IsCompleted   = true;
			// Each increment reads the stored value and writes it back with a save, so a stored 4
			// becomes 5.
			TotalGameCount++;
			TotalSessionCount++;

			OnEnd();
		}

		/// <summary>
		/// The interrupt count grows on every call, even when the session is already paused, while
		/// IsPaused itself changes only once.
		/// </summary>
		public void Pause()
		{
			sessionInterruptCount++;
			IsPaused	= true;
			OnPause();
		}

		public void Unpause()
		{
			IsPaused = false;
			OnUnpause();
		}
			
		public Dictionary<string, object> ToDataDictionary()
		{
			Dictionary<string, object> dataDictionary = new Dictionary<string, object>();
			AddDataToDictionary(dataDictionary);
			return dataDictionary;
		}
			
		/// <summary>
		/// Virtual so subclasses can add their own fields. The start time is reduced to its hour, 0
		/// to 23, so 14:37 is sent as 14; the active duration is passed to Util.GroupAsRange as
		/// whole seconds with 10.
		/// </summary>
		public virtual void AddDataToDictionary(Dictionary<string, object> dataDictionary)
		{
			dataDictionary.TryAdd( GameSession.Keys.EndAction, sessionEndAction );
			dataDictionary.TryAdd( GameSession.Keys.StartTime, sessionStartTime.Hour );
			dataDictionary.TryAdd( GameSession.Keys.ActiveDuration, Util.GroupAsRange( (int)sessionActiveDuration.TotalSeconds, 10 ) );
			dataDictionary.TryAdd( GameSession.Keys.BestScore, bestScoreSession );
			dataDictionary.TryAdd (GameSession.Keys.TotalSessionCount, TotalSessionCount );
		}

		
		public IDictionary GetSegmentationDataWithFilter(string[] filterKeys = null)
		{
			return ToDataDictionary();
		}

		public IDictionary GetSegmentationData( params string[] filterKeys )
		{
			return GetSegmentationDataWithFilter(filterKeys);
		}
			
		protected virtual void OnStart(){}
		protected virtual void OnEnd  (){}
		protected virtual void OnPause(){}
		protected virtual void OnUnpause(){}
}

/// <summary>
/// Namespace-level keys, separate from GameSession.Keys; Manager.LogIAP reads the IAP group for its
/// event name and segmentation keys.
/// </summary>
public static class Keys
{

		public static class IAP
		{
			public static readonly string Event       = "IAP";

			public static readonly string Currency		= "currency";
			public static readonly string Currency_USD  = "USD";
			public static readonly string Currency_GBP  = "GBP";
			public static readonly string ContentID 	= "content_id";
			public static readonly string ContentType	= "content_type";
			public static readonly string Price 		= "price";

			public static readonly string ContentType_Consumeable = "consumeable";
			public static readonly string ContentType_Purchase = "purchase";

		}
			
		public static class FB
		{
			public static readonly string TotalFriends = "total_fb_friends";
			public static readonly string TotalFriendsWithGame = "total_fb_friends_with_game";
		}
}
}
