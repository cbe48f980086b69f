/*
 * Wraps Unity's Social API so the game can sign the local player in, report a high score and load
 * a friends-only leaderboard. Score reporting signs the player in on demand and then retries
 * itself. Leaderboard creation and score loading need a player who is already signed in, and they
 * throw UserNotAuthenticatedException otherwise, so AuthenticateAndLoadFriends has to have
 * succeeded first. Loaded scores are matched against the local user's friend list through
 * GetUserById and handed to the callback as DORVEZAUserScore entries.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

using System.Collections.Generic;

namespace DORVEZA.Social.Game
{

  /// <summary>
  /// Thrown by GetAuthenticatedLocalUser when the local user is not signed in.
  /// </summary>
  public class UserNotAuthenticatedException : Exception
  {
    public UserNotAuthenticatedException() {}
  }

	public static class DORVEZASocialGame
  {
    public static string[] UsersToUserIds(IUserProfile[] users)
    {
      return _UsersToUserIds(users);
    }

    public static string[] UsersToUserIds(List<IUserProfile> users)
    {
      return _UsersToUserIds(users);
    }

    /// <summary>
    /// Shared by both overloads. Any enumerable is walked and entries that are not IUserProfile are
    /// skipped. A null or non-enumerable argument yields an empty array, not null.
    /// </summary>
    static string[] _UsersToUserIds(object users)
    {
      var enumerable = users as System.Collections.IEnumerable;
      List<string> userIds = new List<string>();

      if (enumerable != null)
      {
        foreach (var i in enumerable)
        {
          IUserProfile user = i as IUserProfile;
          if (user != null)
          {
            userIds.Add(user.id);
          }
        }
      }

      return userIds.ToArray();
    }

    /// <summary>
    /// Linear search that returns the first profile whose id equals userId, or null when none
    /// matches; a null array makes the foreach throw.
    /// </summary>
    public static IUserProfile GetUserById(IUserProfile[] users, String userId) {
      foreach (var user in users) {
        if (user.id == userId) {
          return user;
        }
      }

      return null;
    }
    		
		public static void ReportScore(long score, string leaderboardIdentifier, Action<bool> callback = null)
		{
      // In the editor the score is only logged, and callback is never invoked.
      if (Application.isEditor) {
        DORVEZADebug.Log("[EDITOR] : Report score (", score, ") to '", leaderboardIdentifier, "'");
        return;
      }

      DORVEZADebug.Log("Reporting (", score, ") to '", leaderboardIdentifier, "'");

      if (!UnityEngine.Social.localUser.authenticated) {
        DORVEZADebug.Log("User not authenticated, authenticating...");
        // The retry re-enters ReportScore, which checks authentication again; if signing in fails,
        // only a log line is written and callback is not called.
        AuthenticateUserThen((bool success) => {
          if (success) {
            ReportScore(score, leaderboardIdentifier, callback);
          } else {
            DORVEZADebug.Log("ReportScore - user not auth'd, and failed to auth");
          }
        });
        return;
      }

      UnityEngine.Social.ReportScore(score, leaderboardIdentifier, (bool success) => {
				if (success) {
          DORVEZADebug.Log("Score (", score, ") reported to '", leaderboardIdentifier, "'");
        } else {
          DORVEZADebug.LogError("Score (", score, ") failed to be reported to '", leaderboardIdentifier, "'");
        }

        if (callback != null) {
          callback(success);
        }
			});
		}

    public static ILeaderboard CreateFriendLeaderboard(string leaderboardIdentifier) {
      // Called only for its throw, which stops an unauthenticated caller before a leaderboard is
      // created; the returned user is not used.
      var user = GetAuthenticatedLocalUser();
      
      var leaderboard = UnityEngine.Social.CreateLeaderboard();
      leaderboard.id = leaderboardIdentifier;
      leaderboard.userScope = UserScope.FriendsOnly;

      return leaderboard;
    }

    public static void GetFriendLeaderboardScores(string leaderboardIdentifier, Action<List<DORVEZAUserScore>> callback)
    {      
      var user = GetAuthenticatedLocalUser();

      var leaderboard = CreateFriendLeaderboard(leaderboardIdentifier);
      Debug.Log(leaderboard);
      // LoadScores completes asynchronously, so leaderboard.scores is read only inside this
      // callback, after loading.
      leaderboard.LoadScores((bool success) => {
        if (success) {
          DORVEZADebug.Log("Leaderboard scores loaded", leaderboardIdentifier);

          List<DORVEZAUserScore> dorvezaScores = new List<DORVEZAUserScore>();

          foreach (var score in leaderboard.scores) {            
            var dorvezaScore = new DORVEZAUserScore();
            // A score is kept only when its userID matches an entry in user.friends, so the
            // player's own score is dropped unless it appears there; three loaded scores, two of
            // them from friends, give a two-item list.
            dorvezaScore.user = GetUserById(user.friends, score.userID);
            dorvezaScore.score = score;

            if (dorvezaScore.user != null) {
              dorvezaScores.Add(dorvezaScore);
            } else {
              DORVEZADebug.Log("[", leaderboardIdentifier, "] Score dropped because didn't match friends");
            }
          }

          callback(dorvezaScores);

        } else {
          // On failure only an error is logged, and callback is not invoked.
          DORVEZADebug.LogError("Failed to load leaderboard", leaderboardIdentifier);
        }
      });
    }

    static ILocalUser GetAuthenticatedLocalUser() {
      if (UnityEngine.Social.localUser.authenticated) { 
        return UnityEngine.Social.localUser; 
      }
      throw new UserNotAuthenticatedException();
    }

    static void AuthenticateUserThen(Action<bool> callback)
    {
      UnityEngine.Social.localUser.Authenticate(callback);
    }

    public static void AuthenticateAndLoadFriends(Action<bool> callback)
    {
      var user = UnityEngine.Social.localUser;
      if (!user.authenticated)
      {
        user.Authenticate((bool success) => {
          if (success) {
            LoadUserFriends(callback);            
          } else {
            Debug.LogError("Authenticating user failed");
            callback(false);
          }          
        });
      }
      else
      {
        LoadUserFriends(callback);
      }
    }

    static void LoadUserFriends(Action<bool> callback)
    {
      var user = GetAuthenticatedLocalUser();
      // A non-empty friend list counts as already loaded and skips the request, so a player with
      // zero friends triggers LoadFriends on every call.
      if (user.friends.Length > 0) {        
        callback(true);
      } else {
        user.LoadFriends(callback);
      }
    }
	}
}
