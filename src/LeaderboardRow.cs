/*
 * Groups the three scene objects that display one leaderboard entry.
 */
using UnityEngine;

public struct LeaderboardRow {
	public GameObject rank;
	public GameObject score;
	public GameObject country;
}
