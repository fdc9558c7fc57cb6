/*
 * A distance label that rides beside the ball at the vertical offset it had at load. It shows the
 * whole-number distance while the ball is alive, is hidden on a loss and is shown again on
 * restart.
 */
using UnityEngine;

public class DistancemetrScript : MonoBehaviour {

    GameController gc;
    TextMesh text;
    PlayerController player;
    Vector3 playerRelativePos;
    
	void Awake()
	{
        gc = GameObject.FindGameObjectWithTag(Tags.GameController).GetComponent<GameController>();
        if (!gc)
        {
            Debug.LogError("Can not find GameController object!");
        }

        player = GameObject.FindGameObjectWithTag(Tags.Player).GetComponent<PlayerController>();
        if (!player)
        {
            Debug.LogError("Can't find player or player controller!");
        }

        text = GetComponent<TextMesh>();

        // Subscribe notifications
        NotificationCenter.DefaultCenter.AddObserver(this, Notifications.RestartGame);
        NotificationCenter.DefaultCenter.AddObserver(this, Notifications.LoseGame);
        
        // Only the Y of this difference is used, as a fixed vertical offset from the ball.
        playerRelativePos = transform.position - player.transform.position;
	}
    
    void LateUpdate()
    {
        // Once the ball dies, the label stops following and keeps its last text and place.
        if(player.alive)
        {
            transform.position = new Vector3(transform.position.x, player.transform.position.y + playerRelativePos.y, transform.position.z);
            // N0 rounds to a whole number, so a distance of 24.6 shows as 25.
            text.text = string.Format("{0:N0}", gc.distance);        
        }
    }

    void RestartGame()
    {
        renderer.enabled = true;
    }

    void LoseGame()
    {
        renderer.enabled = false;        
    }
}
