/*
 * Opens the Facebook feed dialog in the browser so the player can post a score; tapping the object
 * shares the record held by the GameController found by tag.
 */
using UnityEngine;

public class ShareOnFacebook : MonoBehaviour {

	private const string FACEBOOK_APP_ID = "YOUR_FACEBOOK_APP_ID";
	private const string FACEBOOK_URL = "http://www.facebook.com/dialog/feed";

	private GameController gc;
	
	/// <summary>
	/// Logs an analytics share event, then builds the dialog query with every value URL-escaped, so
	/// spaces, newlines and ampersands in the caption or description cannot break the parameters.
	/// </summary>
	internal static void ShareToFacebook(string captionParameter, string descriptionParameter) {
		GoogleAnalytics.LogEvent("Share", "Facebook", descriptionParameter);
		Application.OpenURL(FACEBOOK_URL +
		                    "?app_id=" + FACEBOOK_APP_ID +
		                    "&link=" + WWW.EscapeURL("https://play.google.com/store/apps/details?id=com.belsara.followtheline") +
		                    "&name=" + WWW.EscapeURL("I'm playing 'Follow The Line'") +
		                    "&caption=" + WWW.EscapeURL(captionParameter)+
		                    "&description=" + WWW.EscapeURL(descriptionParameter) +
		                    "&picture=" + WWW.EscapeURL("https://lh4.ggpht.com/rRZA5m3unF3QFZzCH3T8C7dLSTPKjHK4cRv9zEn9Kup5MDlMHNxcZ5p9Nu5IyonAWwjN=w300-rw") +
		                    "&redirect_uri=" + WWW.EscapeURL("https://www.facebook.com/"));
	}

	void Awake(){
		this.gc = GameObject.FindGameObjectWithTag(Tags.GameController).GetComponent<GameController>();
		if (this.gc == null){
			Debug.LogError("Can not find GameController object!");
		}
	}
	
	/// <summary>
	/// Needs a collider on this object and the controller found in Awake.
	/// </summary>
	void OnMouseUp () {
		ShareToFacebook("Try to beat my score!", "My record " + this.gc.recordScore + ". Try to beat!\nhttps://play.google.com/store/apps/details?id=com.belsara.followtheline");
	}
}
