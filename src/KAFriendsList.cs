/*
 * Rebuilds a friends leaderboard grid. Setup destroys the existing cells, then authenticates and
 * loads friends. On success it requests friend scores for the game's leaderboard and adds one cell
 * per score, showing its rank. The scroll position is reset after a short delay, independent of
 * when those asynchronous results arrive.
 */
using DORVEZA;
using DORVEZA.Social;
using DORVEZA.Social.Game;

using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class KAFriendsList : MonoBehaviour {

    public GridLayoutGroup list;
    public ScrollRect listScrollRect;

    public GameObject friendCellTemplate;
    public GameObject inviteCellTemplate;
    public GameObject connectToFacebook;

    #region Setup
    public void Setup() {

        ClearLeaderboard();
        DORVEZASocialGame.AuthenticateAndLoadFriends(success => {

            if (success) {
                BuildLeaderboard();
            }
        });
        StartCoroutine(ResetScrollPositionNextFrame());
    }

    IEnumerator ResetScrollPositionNextFrame() {

        // Waits 0.03 scaled seconds before moving the scroll view.
        yield return new WaitForSeconds(0.03f);
        ResetScrollPosition();
    }

    #region Leaderboard
    void BuildLeaderboard() {

        DORVEZASocialGame.GetFriendLeaderboardScores(CHGameManager.LeaderboardId, userScores => {

            foreach (DORVEZAUserScore userScore in userScores) {

                GameObject cell = Object.Instantiate(friendCellTemplate);
                // Passing false keeps the template's local values, so the grid layout places the
                // cell.
                cell.transform.SetParent(list.transform, false);
                cell.GetComponent<KAFriendsListCell>().SetRank(userScore.score.rank);
            }
        });
    }
    #endregion

    void ResetScrollPosition() {

        // 0 puts the horizontal scroll at its left edge.
        listScrollRect.horizontalNormalizedPosition = 0;
    }

    void ClearLeaderboard() {

        // Destroy is deferred to the end of the frame, so children stay at their indices and the
        // count stays valid during the loop.
        int count = list.transform.childCount;

        for (int i = 0; i < count; ++i) {

            Transform child = list.transform.GetChild(i);
            Object.Destroy(child.gameObject);
        }
    }
    #endregion

    #region Event Listeners
    public void OnInvitePressed() {

        // Only logs the press.
        Debug.Log("OnInvitePressed");
    }
    #endregion
}
