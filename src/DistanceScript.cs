/*
 * Writes the current distance with one decimal into the attached legacy GUIText every frame, with
 * no change check.
 */
using UnityEngine;

public class DistanceScript : MonoBehaviour
{
    GameController gc;

    void Awake()
    {
        gc = GameObject.FindGameObjectWithTag(Tags.GameController).GetComponent<GameController>();
        if (!gc)
        {
            Debug.LogError("Can not find GameController object!");
        }
    }

    // Update is called once per frame
    void Update()
    {
        guiText.text = string.Format("{0:N1}", gc.distance);
    }
}
