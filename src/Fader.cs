/*
 * Full-screen overlay for the restart transition. Run starts a fade toward the inspector colour;
 * once the overlay is nearly opaque it posts RestartGame, then fades back out until nearly clear
 * and disables itself.
 */
using UnityEngine;

public class Fader : MonoBehaviour
{
    public float fadeSpeed = 1.5f;
    bool fadeIn = false;
    Color startColor;

    void Awake()
    {
        guiTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
        startColor = guiTexture.color;
        guiTexture.color = Color.clear;
        guiTexture.enabled = false;
    }

    void Update()
    {
        if (fadeIn)
        {
            guiTexture.enabled = true;
            FadeToBlack();
            // Each frame Lerp covers only a fraction of the remaining gap and never lands exactly
            // on the target, so 0.95 and 0.05 serve as the end points.
            if (guiTexture.color.a >= 0.95f)
            {
                fadeIn = false;
                // fadeIn is cleared first, so the notification goes out once per Run.
                NotificationCenter.DefaultCenter.PostNotification(this, Notifications.RestartGame);
            }            
        }
        else
        {
            if (guiTexture.color.a > 0.05f && guiTexture.enabled)
            {
                FadeToClear();
            }
            else
            {
                if (guiTexture.enabled)
                {
                    guiTexture.color = Color.clear;
                    guiTexture.enabled = false;
                }
            }
        }
    }

    void FadeToClear()
    {
        guiTexture.color = Color.Lerp(guiTexture.color, Color.clear, fadeSpeed * Time.deltaTime);
    }

    void FadeToBlack()
    {
        guiTexture.color = Color.Lerp(guiTexture.color, startColor, fadeSpeed * Time.deltaTime);
    }

    public void Run()
    {
        fadeIn = true;
    }
}
