/*
 * Each path segment tints its sprite to the parent controller's current color every frame, and
 * ends the game when the player's collider touches it. Start looks up the player, its collider
 * object and the parent SegmentsController, so a segment must sit under that controller.
 */
using UnityEngine;

public class Segment : MonoBehaviour {

	private PlayerController player;
	private GameObject playerCollider;
	private GameObject gameController;
	private SegmentsController controller;
	private SpriteRenderer spriteRenderer;

	/// <summary>
	/// Entry and exit sides, which the controller matches against the previous segment's exit.
	/// </summary>
	public WayPosition inPosition = WayPosition.MIDDLE;
	public WayPosition outPosition = WayPosition.MIDDLE;

	void Start () {
		this.player = GameObject.FindGameObjectWithTag(Tags.Player).GetComponent<PlayerController>();
		if (!this.player){
			Debug.Break();
		}

		this.playerCollider = GameObject.FindGameObjectWithTag(Tags.PlayerCollider);
		if (!this.playerCollider){
			Debug.Break();
		}

		this.controller = this.transform.parent.GetComponent<SegmentsController>();
		if (!this.controller) {
			Debug.Break();
		}

		this.spriteRenderer = this.transform.GetComponent<SpriteRenderer>();
	}
	
	void Update () {
		this.spriteRenderer.color = this.controller.currentColor;
	}

	void OnTriggerEnter2D(Collider2D other){
		if (other.gameObject == this.playerCollider && this.player.alive){
			GoogleAnalytics.LogEvent("Segment", "Lose game", this.gameObject.name);
			NotificationCenter.DefaultCenter.PostNotification(this, Notifications.LoseGame);
		}
	}
}
