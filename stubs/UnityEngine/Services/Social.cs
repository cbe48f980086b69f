/* Stand-in for the Unity engine: the Social API (Game Center / Google Play) on a device with no server. Authenticate
 * signs in the device's local player at once; its friends are the ones a test added (none otherwise). ReportScore
 * keeps each player's best score per leaderboard while signed in, and a leaderboard's LoadScores gives back those of
 * its board, best first with their places. ReportProgress keeps the signed-in player's progress on each achievement,
 * which ShowAchievementsUI logs in place of the system's achievements screen. */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public static class Social {
		static readonly SocialPlatforms.LocalUser user = new SocialPlatforms.LocalUser();
		static readonly Dictionary<string, List<SocialPlatforms.Score>> boards = new Dictionary<string, List<SocialPlatforms.Score>>();
		static readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

		static Social() {
			Engine.Resetting += () => {
				user.SignOut();
				boards.Clear();
				achievements.Clear();
			};
		}

		public static SocialPlatforms.ILocalUser localUser {
			get { return user; }
		}

		public static void ReportScore(long score, string board, Action<bool> callback) {
			if (!user.authenticated) {
				Debug.Log("Social.ReportScore(" + score + ", '" + board + "'): not signed in, not reported");
			} else {
				Keep(user.id, board, score);
				Debug.Log("Social.ReportScore(" + score + ", '" + board + "'): reported by " + user.userName);
			}
			if (callback != null) {
				callback(user.authenticated);
			}
		}

		/// Tests: a friend of the local player who has this score on the board.
		public static void AddFriend(string userName, string board, long score) {
			SocialPlatforms.UserProfile friend = new SocialPlatforms.UserProfile(userName);
			user.friendList.Add(friend);
			Keep(friend.id, board, score);
		}

		/// Keeps the signed-in player's progress (0 to 100) on the achievement, where it goes past the one kept.
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			if (!user.authenticated) {
				Debug.Log("Social.ReportProgress('" + achievementID + "', " + progress + "): not signed in, not reported");
			} else if (!achievements.ContainsKey(achievementID) || progress > achievements[achievementID]) {
				achievements[achievementID] = progress;
			}
			if (callback != null) {
				callback(user.authenticated);
			}
		}

		public static void ShowAchievementsUI() {
			Debug.Log("Social.ShowAchievementsUI: " + achievements.Count + " achievement(s)" + string.Concat(achievements.Select(kept => "\n  " + kept.Key + ": " + kept.Value + "%")));
		}

		public static SocialPlatforms.ILeaderboard CreateLeaderboard() {
			return new SocialPlatforms.Leaderboard();
		}

		/// Keeps the player's score on the board when it beats the one kept.
		static void Keep(string userID, string board, long value) {
			if (!boards.ContainsKey(board)) {
				boards[board] = new List<SocialPlatforms.Score>();
			}
			SocialPlatforms.Score kept = boards[board].Find(score => score.userID == userID);
			if (kept == null) {
				boards[board].Add(new SocialPlatforms.Score(userID, value));
			} else if (value > kept.value) {
				kept.value = value;
			}
		}

		/// The board's scores, best first, each with its place.
		internal static SocialPlatforms.IScore[] Scores(string board) {
			if (!boards.ContainsKey(board)) {
				return new SocialPlatforms.IScore[0];
			}
			List<SocialPlatforms.Score> best = boards[board].OrderByDescending(score => score.value).ToList();
			for (int i = 0; i < best.Count; i++) {
				best[i].rank = i + 1;
			}
			return best.ToArray();
		}
	}
}

namespace UnityEngine.SocialPlatforms {

	public enum UserScope {
		Global,
		FriendsOnly
	}

	public interface IUserProfile {
		string userName { get; }
		string id { get; }
	}

	public interface ILocalUser : IUserProfile {
		void Authenticate(Action<bool> callback);
		void LoadFriends(Action<bool> callback);
		IUserProfile[] friends { get; }
		bool authenticated { get; }
	}

	public interface IScore {
		long value { get; set; }
		string formattedValue { get; }
		string userID { get; }
		int rank { get; }
	}

	public interface ILeaderboard {
		void LoadScores(Action<bool> callback);
		string id { get; set; }
		UserScope userScope { get; set; }
		IScore[] scores { get; }
	}

	/// The device's player, signed in by Authenticate.
	class LocalUser : ILocalUser {
		internal readonly List<IUserProfile> friendList = new List<IUserProfile>();
		bool signedIn;

		public string userName {
			get { return "Player"; }
		}

		public string id {
			get { return "local"; }
		}

		public IUserProfile[] friends {
			get { return friendList.ToArray(); }
		}

		public bool authenticated {
			get { return signedIn; }
		}

		public void Authenticate(Action<bool> callback) {
			signedIn = true;
			Debug.Log("Social: local player '" + userName + "' signed in");
			if (callback != null) {
				callback(true);
			}
		}

		public void LoadFriends(Action<bool> callback) {
			if (callback != null) {
				callback(signedIn);
			}
		}

		internal void SignOut() {
			signedIn = false;
			friendList.Clear();
		}

		public override string ToString() {
			return "LocalUser '" + userName + "' (" + (signedIn ? "signed in" : "not signed in") + ")";
		}
	}

	/// Another player: a friend of the local one.
	class UserProfile : IUserProfile {
		public UserProfile(string name) {
			userName = name;
		}

		public string userName { get; }

		public string id {
			get { return "friend:" + userName; }
		}

		public override string ToString() {
			return "UserProfile '" + userName + "'";
		}
	}

	/// One player's best score on one leaderboard.
	class Score : IScore {
		public Score(string user, long score) {
			userID = user;
			value = score;
		}

		public long value { get; set; }
		public string userID { get; }
		public int rank { get; internal set; }

		public string formattedValue {
			get { return value.ToString(); }
		}
	}

	/// A leaderboard: LoadScores gives back the board's kept scores to a signed-in player.
	class Leaderboard : ILeaderboard {
		IScore[] loaded = new IScore[0];

		public string id { get; set; } = "";
		public UserScope userScope { get; set; } = UserScope.Global;

		public IScore[] scores {
			get { return loaded; }
		}

		public void LoadScores(Action<bool> callback) {
			bool signedIn = Social.localUser.authenticated;
			if (signedIn) {
				loaded = Social.Scores(id);
				Debug.Log("Social: loaded " + loaded.Length + " score(s) of '" + id + "'");
			} else {
				Debug.Log("Social: loading scores of '" + id + "' failed (not signed in)");
			}
			if (callback != null) {
				callback(signedIn);
			}
		}

		public override string ToString() {
			return "Leaderboard '" + id + "' (" + userScope + ")";
		}
	}
}
