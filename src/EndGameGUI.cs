/*
 * Fades the end-of-game panel in and out. On a loss, the text and texture elements and the retry
 * button fade in; the leaderboard button swaps the panel for the leaderboard while keeping retry
 * visible; restart hides everything. The fading runs in Update from two flags that the
 * notification handlers set, and elements start fully transparent and inactive.
 */
using UnityEngine;

public class EndGameGUI : MonoBehaviour
{
    public GUIText retryButton;
    public GUIText[] guiTextArray;
    public GUITexture[] guiTextureArray;
    public Leaderboard leaderboard;
    bool fadeIn = false;
    bool fadeInRetryButton = false;

    void Start()
    {
        // Every element begins transparent and inactive, so nothing shows until a loss.
        foreach(GUIText text in guiTextArray)
        {
            text.color = new Color(text.color.r, text.color.g, text.color.b, 0);
            text.gameObject.SetActive(false);
        }
        
        retryButton.color = new Color(retryButton.color.r, retryButton.color.g, retryButton.color.b, 0);
        retryButton.gameObject.SetActive(false);

        foreach(GUITexture texture in guiTextureArray)
        {
            texture.color = new Color(texture.color.r, texture.color.g, texture.color.b, 0);
            texture.gameObject.SetActive(false);
        }

         NotificationCenter.DefaultCenter.AddObserver(this, Notifications.RestartGame);
         NotificationCenter.DefaultCenter.AddObserver(this, Notifications.LoseGame);

         NotificationCenter.DefaultCenter.AddObserver(this, "LeaderboardButtonMouseUp");
    }

    void Update()
    {
        // This branch keeps running while shown, also once alpha reaches 1.
        if(fadeInRetryButton)
        {
            // Each frame alpha moves a fraction Time.deltaTime*2 of the remaining way to 1, about
            // a thirtieth per frame at 60 fps, so it eases in rather than reaching 1 at a set
            // time.
            retryButton.color = Color.Lerp(retryButton.color, new Color(retryButton.color.r, retryButton.color.g, retryButton.color.b, 1), Time.deltaTime * 2);
            if(!retryButton.gameObject.activeInHierarchy)
                retryButton.gameObject.SetActive(true);
        }
        else
        {
            // Hiding takes two frames: alpha drops to 0 at once, and the object is deactivated on
            // the following frame once alpha reads 0.
            if (retryButton.color.a != 0)
            {
                retryButton.color = new Color(retryButton.color.r, retryButton.color.g, retryButton.color.b, 0);
            }
            else
            {
                if (retryButton.gameObject.activeInHierarchy)
                    retryButton.gameObject.SetActive(false);
            }
        }

        if (fadeIn == true)
        {
            foreach (GUIText text in guiTextArray)
            {
                // Elements already at full alpha are skipped.
                if (text.color.a != 1)
                {
                    text.color = Color.Lerp(text.color, new Color(text.color.r, text.color.g, text.color.b, 1), Time.deltaTime * 2);
                    if(!text.gameObject.activeInHierarchy)
                        text.gameObject.SetActive(true);
                }
            }
            
            foreach (GUITexture texture in guiTextureArray)
            {
                if (texture.color.a != 1)
                {
                    texture.color = Color.Lerp(texture.color, new Color(texture.color.r, texture.color.g, texture.color.b, 1), Time.deltaTime * 2);
                    if (!texture.gameObject.activeInHierarchy)
                        texture.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            foreach (GUIText text in guiTextArray)
            {
                if (text.color.a != 0)
                {
                    text.color = new Color(text.color.r, text.color.g, text.color.b, 0);
                }
                else
                {
                    if(text.gameObject.activeInHierarchy)
                        text.gameObject.SetActive(false);
                }
            }

            foreach (GUITexture bg in guiTextureArray)
            {
                if (bg.color.a != 0)
                {
                    bg.color = new Color(bg.color.r, bg.color.g, bg.color.b, 0);
                }
                else
                {
                    if (bg.gameObject.activeInHierarchy)
                        bg.gameObject.SetActive(false);
                }
            }
        }

    }

    void RestartGame()
    {
        // Restart also hides the leaderboard, so whichever panel was open closes.
        leaderboard.FadeIn(false);
        fadeIn = false;
        fadeInRetryButton = false;
    }

    void LoseGame()
    {
        fadeIn = true;
        fadeInRetryButton = true;
    }

    void LeaderboardButtonMouseUp()
    {
        // Showing the leaderboard clears fadeIn, so the result panel hides in its place while the
        // retry button stays.
        leaderboard.FadeIn(true);
        fadeIn = false;
        fadeInRetryButton = true;
    }
}
