/*
 * Quits the application on click; this does nothing in the editor.
 */
using UnityEngine;

public class QuitButton : MonoBehaviour
{

    void OnMouseUp()
    {
        Application.Quit();
    }
}
