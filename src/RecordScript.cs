/*
 * Places a labelled marker at the world height of the saved best distance once at least one game
 * is done; for example, record 25 sits at y 250 with scoreDevider 10.
 */
using UnityEngine;

public class RecordScript : MonoBehaviour
{
    float currentRecord;
    GameController gc;
    TextMesh text;

    // Use this for initialization
    void Awake()
    {
        gc = GameObject.FindGameObjectWithTag(Tags.GameController).GetComponent<GameController>();
        if (!gc)
        {
            Debug.LogError("Can not find GameController object!");
        }

        text = GetComponent<TextMesh>();
    }

    void Update()
    {
        if (gc.numOfGames > 0)
        {
            if (currentRecord != gc.recordScore)
            {
                currentRecord = gc.recordScore;
                text.text = string.Format("{0:N1}\n----------\nRecord", currentRecord);
                transform.position = new Vector3(transform.position.x, currentRecord * gc.scoreDevider, transform.position.z);
            }
        }
        else
        {
            // Before any finished game, the label is cleared every frame.
            text.text = string.Empty;
        }
    }
}
