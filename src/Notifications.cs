/*
 * Shared notification names: Segment posts LoseGame and SegmentsController observes RestartGame
 * through NotificationCenter.
 */
using UnityEngine;

public class Notifications : MonoBehaviour {
	public static string LoseGame = "LoseGame";
	public static string RestartGame = "RestartGame";
	public static string BeginRestartGame = "BeginRestartGame";
	public static string StartGame = "StartGame";
}
