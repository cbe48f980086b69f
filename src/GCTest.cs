/*
 * Logs social-platform data at start. When the authenticate-and-load-friends call reports back, it
 * prints the success flag, the local user, the friend count and each friend, then loads one
 * leaderboard's scores and logs them on arrival.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;


public class GCTest : MonoBehaviour
{
    void Start ()
    {
        DORVEZA.Social.Game.DORVEZASocialGame.AuthenticateAndLoadFriends(
            (success) => {
                DORVEZADebug.Log(success, Social.localUser, Social.localUser.friends.Length);
                foreach (IUserProfile profile in Social.localUser.friends) {
                    DORVEZADebug.Log(profile);
                }
                // Runs inside the callback, after authentication has finished, whatever the
                // success flag was.
                var leaderBoard = Social.CreateLeaderboard();
                leaderBoard.id = "leaderboard_best";
                leaderBoard.LoadScores((lsuccess)=> {
                    DORVEZADebug.Log("leaderboard", lsuccess, leaderBoard.scores, leaderBoard.scores.Length);
                });
            }
        );
    }

    /// <summary>
    /// Prints how many profiles were passed and the user name of each.
    /// </summary>
    void OnFriendsLoaded(IUserProfile[] profiles)
    {
        Debug.Log("There was " + profiles.Length + " profiles loaded");
        foreach (IUserProfile profile in profiles){
            Debug.Log("PROFILE NAME = " + profile.userName);
        }
    }
}
