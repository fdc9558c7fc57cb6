using UnityEngine;
using System.Collections;
using System.Globalization;

/// <summary>
/// Client of the game's score server. Sends the record with the device's id, and fetches the rank
/// and the world record when it starts and after each score. Rank is -1 and the world record null
/// until an answer arrives.
/// </summary>
public class OnlineScore : MonoBehaviour
{
    public string AddScoreURL = "AddScore.php";
    public string RankURL = "Rank.php";
    public string TopScoresURL = "TopScores.php";

    static OnlineScore instance;
    static int rank = -1;
    static string[] worldRecord;
    static bool rankError;
    static bool worldRecordError;

    void Awake()
    {
        instance = this;
        rank = -1;
        worldRecord = null;
        rankError = false;
        worldRecordError = false;
    }

    void Start()
    {
        StartCoroutine(doGetRankAndWorldRecord());
    }

    public static void AddScore(float score)
    {
        instance.StartCoroutine(instance.doAddScore(score));
    }

    public static int GetRank()
    {
        return rank;
    }

    public static bool IsRankError()
    {
        return rankError;
    }

    /// <summary>
    /// Score and country of the best entry.
    /// </summary>
    public static string[] GetWorldRecord()
    {
        return worldRecord;
    }

    public static bool IsWorldRecordError()
    {
        return worldRecordError;
    }

    IEnumerator doAddScore(float score)
    {
        WWW AddScoreAttempt = new WWW(AddScoreURL + "?id=" + WWW.EscapeURL(SystemInfo.deviceUniqueIdentifier) + "&score=" + WWW.EscapeURL(score.ToString(CultureInfo.InvariantCulture)));
        yield return AddScoreAttempt;

        if (AddScoreAttempt.error != null)
            Debug.Log("Can not send score: " + AddScoreAttempt.error);

        StartCoroutine(doGetRankAndWorldRecord());
    }

    IEnumerator doGetRankAndWorldRecord()
    {
        WWW RankAttempt = new WWW(RankURL + "?id=" + WWW.EscapeURL(SystemInfo.deviceUniqueIdentifier));
        yield return RankAttempt;

        int answer = -1;
        rankError = RankAttempt.error != null || !int.TryParse(RankAttempt.text.Trim(), out answer);
        if (!rankError)
            rank = answer;

        // The world record is the first line of the top scores: score and country split by a tab.
        WWW TopScoresAttempt = new WWW(TopScoresURL);
        yield return TopScoresAttempt;

        worldRecordError = TopScoresAttempt.error != null;
        string[] lines = TopScoresAttempt.text.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        if (!worldRecordError && lines.Length > 0)
            worldRecord = lines[0].Trim().Split('\t');
    }
}
