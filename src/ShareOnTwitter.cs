/*
 * When the object is clicked, logs a share event and opens a tweet-compose page in the browser,
 * prefilled with the record score from the tagged GameController found in Awake.
 */
using UnityEngine;

public class ShareOnTwitter : MonoBehaviour
{
	// Twitter address to send tweets to
	private const string TWITTER_ADDRESS = "http://twitter.com/intent/tweet";
	// Put your language code here, could be different for other countries
	private const string TWEET_LANGUAGE = "en";

	private GameController gc;

	private void ShareToTwitter (string textToDisplay)
	{
		GoogleAnalytics.LogEvent ("Share", "Twitter", textToDisplay);
		// Both values are URL-escaped so spaces and the newline survive as query parameters.
		Application.OpenURL (TWITTER_ADDRESS +
		"?text=" + WWW.EscapeURL (textToDisplay) +
		"&lang=" + WWW.EscapeURL (TWEET_LANGUAGE));

	}

	void Awake ()
	{
		gc = GameObject.FindGameObjectWithTag (Tags.GameController).GetComponent<GameController> ();

		if (!gc) {
			Debug.LogError ("Can not find GameController object!");
		}
	}

	void OnMouseUp ()
	{
		// The record is read at click time, so the tweet shows its latest value.
		ShareToTwitter ("My record " + gc.recordScore + ". Try to beat!\nhttps://play.google.com/store/apps/details?id=com.belsara.followtheline");
	}
}
