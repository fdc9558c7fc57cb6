/*
 * Builds a three-line text of the world record with its country, the local best and the online
 * world rank, with error or updating text when the online data is missing.
 */
using UnityEngine;

public class RecordGUIScript : MonoBehaviour
{
    GameController gc;
    GUIText text;
    int worldRank = 0;
    float worldRecordScore = -1;
    string worldRecordCountry = string.Empty;

    int previousWorldRank = -1;

    float updateTimer = 1.0f;

    // Use this for initialization
    void Awake()
    {
        gc = GameObject.FindGameObjectWithTag(Tags.GameController).GetComponent<GameController>();
        if (!gc)
        {
            Debug.LogError("Can not find GameController object!");
        }

        text = GetComponent<GUIText>();
    }

    void LateUpdate()
    {
        // updateTimer starts at 1 and is never reset, so the first frame only adds a step and
        // every frame after it rebuilds the text.
        if (updateTimer <= 1.0f)
        {
            updateTimer += Time.fixedDeltaTime;
            return;
        }

        worldRank = OnlineScore.GetRank();

        string numRank = string.Empty;
        if (OnlineScore.IsRankError())
        {
            numRank = "error";
        }
        else
        {
            // A rank of -1 reads as updating..
            numRank = string.Format("{0}", worldRank == -1 ? "updating.." : worldRank + string.Empty);
        }

        string[] worldRecord = OnlineScore.GetWorldRecord();
        string numRecord = string.Empty;
        if (OnlineScore.IsWorldRecordError())
        {
            numRecord = "error\n";
        }
        else
        {
            // The world record is used only as a two-item array: score, then country.
            if (worldRecord == null || worldRecord.Length != 2)
            {
                numRecord = string.Format("updating..\n");
            }
            else
            {
                // The score is parsed with the invariant culture, so a dot is the decimal mark
                // whatever the device locale.
                numRecord = string.Format("{0:N1}", float.Parse(worldRecord[0], System.Globalization.CultureInfo.InvariantCulture));
                numRecord += "\n(" + worldRecord[1] + ")";
            }
        }

        text.text = string.Format("World record: {0:N1}\nRecord: {1:N1}\nWorld rank: {2}", numRecord, gc.recordScore, numRank);
    }
}
