/*
 * Shows the mean distance of finished games as a label placed at the world height where that
 * distance is reached; nothing shows until two games are done.
 */
using UnityEngine;

public class AverageScript : MonoBehaviour
{
    float curentAvg;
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
        if (gc.numOfGames > 1)
        {
            if(curentAvg != gc.sumScore / gc.numOfGames)
            {
                // Example: sumScore 50 over 2 games gives 25.0, drawn at y 250 with scoreDevider
                // 10.
                curentAvg = gc.sumScore / gc.numOfGames;
                text.text = string.Format("{0:N1}\n----------\nAverage", curentAvg);
                transform.position = new Vector3(transform.position.x, curentAvg * gc.scoreDevider, transform.position.z);
            }
        }
        else
        {
            if (text.text != string.Empty)
                text.text = string.Empty;
        }
    }
}
