/*
 * Pressing posts BeginRestartGame, which starts the fader and with it the restart.
 */
using UnityEngine;

public class RetryButtonScript : MonoBehaviour
{
    void OnMouseDown()
    {
        NotificationCenter.DefaultCenter.PostNotification(this, Notifications.BeginRestartGame);        
    }
}
