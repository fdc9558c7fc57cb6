/*
 * On press, opens an external page with Application.OpenURL and logs an analytics event.
 */
using UnityEngine;

public class RateGame : MonoBehaviour
{
    void OnMouseDown()
    {
        Application.OpenURL("market://details?id=" + "com.belsara.followtheline");
        GoogleAnalytics.LogEvent("Someone rated game!", string.Empty, string.Empty);
    }
}
