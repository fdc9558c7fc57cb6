/*
 * Scrolls the camera upward at a speed that eases toward maxVelocity while the ball is held, keeps
 * drifting toward slowVelocity after a loss, and snaps back to its starting place on restart. Each
 * physics step it reads the game's started flag and the ball's held flag, and its currentVelocity
 * is read by the ball's sound code to set pitch.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public float minVelocity = 100.0f;
    public float maxVelocity = 400.0f;
    public float velocityFactor = 1;
    public float currentVelocity;
    public float slowVelocity = 50;
    private Vector3 startCameraPosition;
    GameController gc;
    bool slowDown;
    private PlayerController player;

    // Use this for initialization
    void Awake()
    {
        gc = GameObject.FindGameObjectWithTag(Tags.GameController).GetComponent<GameController>();
        if (!gc)
        {
            Debug.LogError("Can not find GameController!");
        }

        player = GameObject.FindGameObjectWithTag(Tags.Player).GetComponent<PlayerController>();
        if (!player)
        {
            Debug.LogError("Can not find PlayerController object!");
        }

        startCameraPosition = transform.position;

        // Subscribe notifications
        NotificationCenter.DefaultCenter.AddObserver(this, Notifications.RestartGame);
        NotificationCenter.DefaultCenter.AddObserver(this, Notifications.LoseGame);

        currentVelocity = minVelocity;
    }

    /// <summary>
    /// must use in FixUpdate to make smooth camera translate
    /// </summary>
    void FixedUpdate()
    {
        if (slowDown)
        {
            // After a loss the speed eases toward slowVelocity every step, and the camera keeps
            // moving even when the ball is not held.
            currentVelocity = Mathf.Lerp(currentVelocity, slowVelocity, Time.fixedDeltaTime);
        }

        if (gc.gameStarted)
        {
            // if not slowed and catched 
            if (!slowDown && player.catched)
                currentVelocity = Mathf.Lerp(currentVelocity, maxVelocity, Time.fixedDeltaTime * velocityFactor);

            if (player.catched || slowDown)
                transform.position = new Vector3(transform.position.x, transform.position.y + currentVelocity * Time.fixedDeltaTime, transform.position.z);
        }
    }

    /// <summary>
    /// Move camera to start position
    /// </summary>
    void RestartGame()
    {
        transform.position = startCameraPosition;
        slowDown = false;
        currentVelocity = minVelocity;
    }

    /// <summary>
    /// Notification: player lose
    /// </summary>
    void LoseGame()
    {
        slowDown = true;
    }
}
