/*
 * Clicking posts LeaderboardButtonMouseUp, which the end-game panel answers by opening the
 * leaderboard.
 */
using UnityEngine;

public class LeaderboardButton : MonoBehaviour {
	void OnMouseUp()
    {
        NotificationCenter.DefaultCenter.PostNotification(this, "LeaderboardButtonMouseUp");
    }
}
