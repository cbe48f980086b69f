/*
 * Shows a friend's leaderboard rank as text in a list cell.
 */
using UnityEngine;
using UnityEngine.UI;

public class KAFriendsListCell : MonoBehaviour {

    public Text rankText;

    public void SetRank(int rank) {

        rankText.text = rank.ToString();
    }
}
