/* Stand-in for the Unity engine: the Social API (Game Center / Google Play) as a fresh install with no
 * signed-in player answers it. The local user is not signed in, Authenticate and LoadFriends answer
 * false at once, friends are empty; ReportScore and ReportProgress log what they were handed and answer
 * false; a leaderboard's LoadScores answers false and its scores stay empty. The service is never reached. */
using System;

namespace UnityEngine {

	public static class Social {
		static readonly SocialPlatforms.LocalUser user = new SocialPlatforms.LocalUser();

		public static SocialPlatforms.ILocalUser localUser {
			get { return user; }
		}

		public static void ReportScore(long score, string board, Action<bool> callback) {
			Debug.Log("Social.ReportScore(" + score + ", '" + board + "'): not signed in, not reported");
			if (callback != null) {
				callback(false);
			}
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			Debug.Log("Social.ReportProgress('" + achievementID + "', " + progress + "): not signed in, not reported");
			if (callback != null) {
				callback(false);
			}
		}

		public static void ShowAchievementsUI() {
			Debug.Log("Social.ShowAchievementsUI: not signed in, nothing shown");
		}

		public static SocialPlatforms.ILeaderboard CreateLeaderboard() {
			return new SocialPlatforms.Leaderboard();
		}
	}
}

namespace UnityEngine.SocialPlatforms {

	public enum UserState {
		Online,
		OnlineAndAway,
		OnlineAndBusy,
		Offline,
		Playing
	}

	public enum UserScope {
		Global,
		FriendsOnly
	}

	public enum TimeScope {
		Today,
		Week,
		AllTime
	}

	public struct Range {
		public int from;
		public int count;

		public Range(int fromValue, int valueCount) {
			from = fromValue;
			count = valueCount;
		}
	}

	public interface IUserProfile {
		string userName { get; }
		string id { get; }
		bool isFriend { get; }
		UserState state { get; }
	}

	public interface ILocalUser : IUserProfile {
		void Authenticate(Action<bool> callback);
		void LoadFriends(Action<bool> callback);
		IUserProfile[] friends { get; }
		bool authenticated { get; }
		bool underage { get; }
	}

	public interface IScore {
		void ReportScore(Action<bool> callback);
		string leaderboardID { get; set; }
		long value { get; set; }
		DateTime date { get; }
		string formattedValue { get; }
		string userID { get; }
		int rank { get; }
	}

	public interface ILeaderboard {
		void LoadScores(Action<bool> callback);
		bool loading { get; }
		string id { get; set; }
		UserScope userScope { get; set; }
		Range range { get; set; }
		TimeScope timeScope { get; set; }
		IScore localUserScore { get; }
		IScore[] scores { get; }
	}

	/// The device's player: never signed in here.
	class LocalUser : ILocalUser {
		public string userName {
			get { return ""; }
		}

		public string id {
			get { return ""; }
		}

		public bool isFriend {
			get { return false; }
		}

		public UserState state {
			get { return UserState.Offline; }
		}

		public IUserProfile[] friends {
			get { return new IUserProfile[0]; }
		}

		public bool authenticated {
			get { return false; }
		}

		public bool underage {
			get { return false; }
		}

		public void Authenticate(Action<bool> callback) {
			Debug.Log("Social: local user authentication failed (no social platform)");
			if (callback != null) {
				callback(false);
			}
		}

		public void LoadFriends(Action<bool> callback) {
			if (callback != null) {
				callback(false);
			}
		}

		public override string ToString() {
			return "LocalUser '" + userName + "' (not authenticated)";
		}
	}

	/// A leaderboard that never loads: the service is not reached.
	class Leaderboard : ILeaderboard {
		public string id { get; set; } = "";
		public UserScope userScope { get; set; } = UserScope.Global;
		public Range range { get; set; } = new Range(1, 10);
		public TimeScope timeScope { get; set; } = TimeScope.AllTime;

		public bool loading {
			get { return false; }
		}

		public IScore localUserScore {
			get { return null; }
		}

		public IScore[] scores {
			get { return new IScore[0]; }
		}

		public void LoadScores(Action<bool> callback) {
			Debug.Log("Social: loading scores of '" + id + "' failed (not signed in)");
			if (callback != null) {
				callback(false);
			}
		}

		public override string ToString() {
			return "Leaderboard '" + id + "' (" + userScope + ", " + timeScope + ")";
		}
	}
}
