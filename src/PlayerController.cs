/*
 * Drives the ball. Pressing on it grabs it and starts the run, and while it is held it follows the
 * pointer each physics step at the offset of the grab point. It exposes held and alive flags that
 * the camera and labels read, resets on restart, and sets its audio pitch from the camera's speed.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public bool catched;
    GameController gc;
    CameraController cameraController;
    private Vector3 lastMousePosition;
    private Vector3 startPosition;
    public bool alive = true;

    // used in mouse draging
    private Vector3 relativePos = Vector3.zero;

    private void RestartGame()
    {
        transform.position = startPosition;
        alive = true;
        catched = false;
    }

    void Start()
    {
        gc = GameObject.FindGameObjectWithTag(Tags.GameController).GetComponent<GameController>();
        if (!gc)
        {
            Debug.LogError("Can not find GameController object!");
        }

        cameraController = Camera.main.GetComponent<CameraController>();
        if (!cameraController)
        {
            Debug.LogError("Can not find CameraController!");
        }
        
        lastMousePosition = Vector3.zero;
        startPosition = transform.position;

        // Subscribe notifications
        NotificationCenter.DefaultCenter.AddObserver(this, Notifications.RestartGame);
        NotificationCenter.DefaultCenter.AddObserver(this, Notifications.LoseGame);
    }

    void FixedUpdate()
    {
        // save last mouse position while button pressed
        if(catched)
            lastMousePosition = Input.mousePosition;

        // After release lastMousePosition stays frozen, so the ball keeps to that screen point;
        // only x and y follow, and z stays.
        if (gc.gameStarted && alive)
        {
            // ball chasing the touch position
            Vector3 wpos = Camera.main.ScreenToWorldPoint(lastMousePosition);
            // Subtracting the grab offset keeps the ball's centre from jumping onto the pointer.
            transform.position = new Vector3(wpos.x - relativePos.x, wpos.y - relativePos.y, transform.position.z);
        }
    }

    void Update()
    {
        UpdateSound();
    }

    private void UpdateSound()
    {
        // Example: speed 250 between 100 and 400 gives 50 percent and pitch 0.8 + 0.007 × 50 =
        // 1.15; the speed bounds give 0.8 and 1.5.
        float maxPitch = 1.5f;
        float minPitch = 0.8f;

        // Conver from 100:400 to 0:100
        float percent = (cameraController.currentVelocity - cameraController.minVelocity) / ((cameraController.maxVelocity - cameraController.minVelocity) / 100.0f);
        
        // Convert from 0..100 to min..max for pitch
        float p = minPitch + ((maxPitch - minPitch) / 100.0f) * percent;


        if (audio.isPlaying)
        {
            // With music off, playback pauses, and the branch below only restarts it while the
            // flag is on.
            if(!gc.playMusic)
                audio.Pause();
            
            // When the ball is released, the pitch slides toward 0 and playback pauses near 0.15;
            // after death it stops instead.
            if (!catched)
            {
                audio.pitch = Mathf.Lerp(audio.pitch, 0, Time.deltaTime * 1.0f);

                if (audio.pitch <= 0.15f)
                {
                    audio.Pause();
                }
            }

            if (!alive)
            {
                audio.pitch = Mathf.Lerp(audio.pitch, 0, Time.deltaTime * 1.0f);

                if (audio.pitch <= 0.15f)
                {
                    audio.Stop();
                }
            }

            // While the ball is held, the pitch only rises toward p; if the speed drops, the pitch
            // stays where it is.
            if (catched && alive)
                if(audio.pitch <= p)
                    audio.pitch = Mathf.Lerp(audio.pitch, p, Time.deltaTime * 3.0f);
        }
        else
        {
            if (catched && alive && gc.playMusic)
            {
                audio.pitch = p;
                audio.Play();
            }
        }

    }

    void OnMouseDown()
    {
        if (alive)
        {
            catched = true;
            lastMousePosition = Input.mousePosition;

            // calc relative position from mouse position to ball center
            Vector3 wpos = Camera.main.ScreenToWorldPoint(lastMousePosition);
            // relativePos is the world offset from the ball centre to the touch point, kept for
            // the whole drag.
            relativePos = wpos - transform.position;

            gc.StartGame();
        }
    }

    void OnMouseUp()
    {
        catched = false;
    }

    void LoseGame()
    {
        alive = false;
    }
}
