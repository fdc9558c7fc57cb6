/*
 * Builds a table of fifteen top-score rows plus one extra row, fills it from tab- and
 * newline-separated text fetched from TopScoresURL, and highlights the player's online rank in
 * green. Rows are created once in Start and shown or hidden through FadeIn. While the table is
 * shown, FixedUpdate polls the rank and refetches the scores every updatePeriod seconds. The extra
 * row, at index size, appears only when the rank lies beyond the table, and then shows that rank
 * with the local best score.
 */
using UnityEngine;
using System.Collections;

public class Leaderboard : MonoBehaviour
{
    private static int size = 15;
    public GameObject BaseGUIText;
    public string TopScoresURL = "TopScores.php";

    public int rank;
    int previousRank;

    /// <summary>
    /// Index size (15) is the extra row for a rank outside the top fifteen.
    /// </summary>
    LeaderboardRow[] rowArray = new LeaderboardRow[size + 1];

    Vector2 LeftTextPosition = new Vector2(0.25f, 0.9f);
    Vector2 CentreTextPosition = new Vector2(0.35f, 0.9f);
    Vector2 RightTextPosition = new Vector2(0.73f, 0.9f);

    bool isError;
    GameController gc;

    float updateTimer;
    public float updatePeriod = 3;

    bool fadeIn;

    public void FadeIn(bool show)
    {
        fadeIn = show;

        // activate/deactivate lines
        for (int i = 0; i < rowArray.Length; i++)
        {
            // The extra row shows only for a rank beyond the table.
            bool active = fadeIn && (i < size || rank > size);
            rowArray[i].rank.SetActive(active);
            rowArray[i].score.SetActive(active);
            rowArray[i].country.SetActive(active);

            if (fadeIn == true)
            {
                // Running FixedUpdate here adds one step to the refresh timer and, if the period
                // has passed, refreshes at once instead of waiting for the next physics step; it
                // runs once per row.
                FixedUpdate();
            }
        }
    }

    void Start()
    {
        gc = GameObject.FindGameObjectWithTag(Tags.GameController).GetComponent<GameController>();
        if (!gc)
        {
            Debug.LogError("Can not find GameController!");
        }

        for (int i = 0; i < rowArray.Length; i++)
        {
            // rank
            rowArray[i].rank = Instantiate(BaseGUIText, LeftTextPosition, Quaternion.identity) as GameObject;
            rowArray[i].rank.transform.parent = transform; // just nesting things in the hierarchy

            // Setting text anchor
            rowArray[i].rank.guiText.anchor = TextAnchor.MiddleCenter;

            // Rows read 1. to 15.; the extra row starts as -- and hidden.
            rowArray[i].rank.guiText.text = i == rowArray.Length - 1 ? "--" : (i + 1) + ".";
            rowArray[i].rank.SetActive(i == rowArray.Length - 1 ? false : true);
            rowArray[i].rank.name = "Rank_" + i;

            // score
            rowArray[i].score = Instantiate(BaseGUIText, CentreTextPosition, Quaternion.identity) as GameObject;
            rowArray[i].score.transform.parent = transform; // just nesting things in the hierarchy

            // Setting text anchor
            rowArray[i].score.guiText.anchor = TextAnchor.MiddleCenter;

            rowArray[i].score.guiText.text = "-----";
            rowArray[i].score.SetActive(i == rowArray.Length - 1 ? false : true);
            rowArray[i].score.name = "Score_" + i;

            // country
            rowArray[i].country = Instantiate(BaseGUIText, RightTextPosition, Quaternion.identity) as GameObject;
            rowArray[i].country.transform.parent = transform; // just nesting things in the hierarchy

            // Setting text anchor
            rowArray[i].country.guiText.anchor = TextAnchor.MiddleCenter;

            rowArray[i].country.guiText.text = "-----";
            rowArray[i].country.SetActive(i == rowArray.Length - 1 ? false : true);
            rowArray[i].country.name = "Country_" + i;


            // Each row sits 0.03 lower in viewport units, so row 0 is at 0.9 and the extra row at
            // 0.45.
            LeftTextPosition -= new Vector2(0, 0.03f);
            RightTextPosition -= new Vector2(0, 0.03f);
            CentreTextPosition -= new Vector2(0, 0.03f);
        }

        StartCoroutine(doGetTopScores());
        // Starting the timer at the full period makes the first FixedUpdate after showing refresh
        // right away.
        updateTimer = updatePeriod;

        FixedUpdate();
        // FadeIn(false) hides every row until the end screen asks for the table.
        FadeIn(false);
    }

    void FixedUpdate()
    {
        if (!fadeIn)
            return;

        updateTimer += Time.fixedDeltaTime;

        if (updateTimer >= updatePeriod)
        {
            rank = OnlineScore.GetRank();            
            
            StartCoroutine(doGetTopScores());

            // Example: rank 7 colours row index 6. This work is skipped when the rank matches the
            // one last shown.
            if (rank <= size && rank > 0)
            {
                if (rank != previousRank)
                {
                    ClearColors();
                    // color rank text
                    rowArray[rank - 1].rank.guiText.color = Color.green;
                    rowArray[rank - 1].score.guiText.color = Color.green;
                    rowArray[rank - 1].country.guiText.color = Color.green;

                    rowArray[size].rank.SetActive(false);
                    rowArray[size].score.SetActive(false);
                    rowArray[size].country.SetActive(false);

                    previousRank = rank;
                }
            }
            else if (rank > 0)
            {
                // A rank above 15, for example 42, fills the extra row with 42. and the saved best
                // score, and is recoloured on every refresh; a rank of 0 or below changes nothing.
                ClearColors();
                previousRank = rank;
                // color
                rowArray[size].rank.guiText.color = Color.green;
                rowArray[size].rank.guiText.text = rank + ".";
                rowArray[size].rank.SetActive(true);

                rowArray[size].score.guiText.color = Color.green;
                rowArray[size].score.guiText.text = gc.recordScore + string.Empty;
                rowArray[size].score.SetActive(true);

                rowArray[size].country.guiText.color = Color.green;
                rowArray[size].country.guiText.text = "-----";
                rowArray[size].country.SetActive(true);
            }

            updateTimer = 0.0f;
        }
    }

    void Error()
    {
        // On a failed request the top rows fall back to placeholder text; the extra row is left
        // alone.
        for (int i = 0; i < size; i++)
        {
            rowArray[i].rank.guiText.text = (i + 1) + ".";
            rowArray[i].score.guiText.text = "-----";
            rowArray[i].country.guiText.text = "-----";
        }
    }

    IEnumerator doGetTopScores()
    {
        WWW GetScoresAttempt = new WWW(TopScoresURL);
        yield return GetScoresAttempt;

        if (GetScoresAttempt.error != null)
        {
            Error();
            isError = true;
        }
        else
        {
            // Example: 12.5, tab, XX, newline, 9, tab, YY splits into four tokens, giving scores
            // 12.5 and 9 and countries XX and YY; an unpaired last token is dropped.
            string[] textlist = GetScoresAttempt.text.Split(new string[] { "\n", "\t" }, System.StringSplitOptions.RemoveEmptyEntries);
            string[] Scores = new string[Mathf.FloorToInt(textlist.Length / 2)];
            string[] Countries = new string[Scores.Length];
            for (int i = 0; i < Scores.Length * 2; i++)
            {
                if (i % 2 == 0)
                {
                    Scores[Mathf.FloorToInt(i / 2)] = textlist[i];
                }
                else
                {
                    Countries[Mathf.FloorToInt(i / 2)] = textlist[i];
                }
            }

            if (rowArray != null && Scores.Length > 0 && Countries.Length > 0)
            {
                // At most size rows are filled; rows past a short list keep their earlier text.
                for (int i = 0; i < Mathf.Min(size, Scores.Length); i++)
                {
                    rowArray[i].rank.guiText.text = (i + 1) + ".";
                    rowArray[i].score.guiText.text = Scores[i];
                    rowArray[i].country.guiText.text = Countries[i];
                }

                isError = false;
            }
        }
    }

    void ClearColors()
    {
        for (int i = 0; i < rowArray.Length; i++)
        {
            // Colours reset to the template's, the extra row included.
            rowArray[i].rank.guiText.color = BaseGUIText.guiText.color;
            rowArray[i].score.guiText.color = BaseGUIText.guiText.color;
            rowArray[i].country.guiText.color = BaseGUIText.guiText.color;
        }
    }
}
