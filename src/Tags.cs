/*
 * Tag names passed to FindGameObjectWithTag to find the player, its collider and controller.
 */
using UnityEngine;

public class Tags : MonoBehaviour {
	public static string Player = "Player";
	public static string PlayerCollider = "PlayerCollider";
	public static string GameController = "GameController";
	public static string Segment = "Segment";
}
