/*
 * Toggles the shared playMusic flag on click and labels itself ON or OFF; the ball's sound code
 * pauses or withholds playback while the flag is off.
 */
using UnityEngine;

public class MusicButton : MonoBehaviour
{
    GameController gc;
    GUIText text;
    
    void Awake()
    {
        gc = GameObject.FindGameObjectWithTag(Tags.GameController).GetComponent<GameController>();
        if (!gc)
        {
            Debug.LogError("Can not find GameController object!");
        }

        text = GetComponent<GUIText>();
        text.text = "Music\nON";
    }

    void OnMouseUp()
    {
        gc.playMusic = !gc.playMusic;

        text.text = gc.playMusic ? "Music\nON" : "Music\nOFF";
    }
}
