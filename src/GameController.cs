/*
 * Holds the shared game state that other scripts read: whether a run has started, the current
 * distance derived from the ball's height, and the best, summed and counted results kept in
 * PlayerPrefs. It reacts to the restart and loss notifications, hands the restart transition to
 * the fader, and logs analytics events.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    [HideInInspector]
    public bool gameStarted = false;
    public Fader fader;

    [HideInInspector]
    public float distance;

    /// <summary>
    /// Only for saves!!!
    /// </summary>
    [HideInInspector]
    public float recordScore = 0.0f;
    [HideInInspector]
    public float sumScore = 0.0f;
    [HideInInspector]
    public int numOfGames = 0;

    public float scoreDevider = 10;

    public bool playMusic = true;

    static string ScoreSave = "Score";
    static string ScoreSumSave = "ScoreSumSave";
    static string NumberOfGamesSave = "NumberOfGamesSave";
    public bool resetData = false;

    static int adGameLoses;
    public static int InterAdInterval = 3;

    private PlayerController player;

    public void StartGame()
    {
        if (!gameStarted)
        {
            GoogleAnalytics.LogEvent("Start game", "Game controller", string.Empty);
            gameStarted = true;
            distance = 0;            
        }
    }

    void Awake()
    {
        // With resetData set, every saved PlayerPrefs key is wiped before the values below are
        // read, so they load as 0.
        if (resetData)
            PlayerPrefs.DeleteAll();

        player = GameObject.FindGameObjectWithTag(Tags.Player).GetComponent<PlayerController>();
        if (!player)
        {
            Debug.LogError("Can not find PlayerController object!");
        }

        // Subscribe notifications
        NotificationCenter.DefaultCenter.AddObserver(this, Notifications.BeginRestartGame);
        NotificationCenter.DefaultCenter.AddObserver(this, Notifications.RestartGame);
        NotificationCenter.DefaultCenter.AddObserver(this, Notifications.LoseGame);

        recordScore = PlayerPrefs.GetFloat(ScoreSave);
        sumScore = PlayerPrefs.GetFloat(ScoreSumSave);
        numOfGames = PlayerPrefs.GetInt(NumberOfGamesSave);
    }

    void LateUpdate()
    {
        // Example: the ball at y 250 with scoreDevider 10 gives 25; heights below 0 count as 0.
        distance = player.transform.position.y / scoreDevider;
        if (distance < 0)
            distance = 0;
    }

    void RestartGame()
    {
        GoogleAnalytics.LogEvent("Restart game", "Game controller", string.Empty);
        gameStarted = false;
        distance = 0;        
    }

    void BeginRestartGame()
    {
        // Restart is a two-step hand-off: the fader posts RestartGame once the screen is covered.
        if(fader)
            fader.Run();
    }

    void LoseGame()
    {
        // A tie does not count as a new record.
        if (recordScore < distance)
        {
            recordScore = distance;
            PlayerPrefs.SetFloat(ScoreSave, recordScore);
            GoogleAnalytics.LogEvent("New record", "Lose game", recordScore.ToString());
        }

        // The best score is submitted, not this run's distance.
        OnlineScore.AddScore(recordScore);

        // Every loss counts as a finished game and feeds the average shown elsewhere.
        sumScore += distance;
        PlayerPrefs.SetFloat(ScoreSumSave, sumScore);
        numOfGames++;
        PlayerPrefs.SetInt(NumberOfGamesSave, numOfGames);

        GoogleAnalytics.LogEvent("Score", "Lose game", distance.ToString());

        adGameLoses++;
        // adGameLoses is static and counts 1, 2, 3, then returns to 0 with InterAdInterval 3.
        if (adGameLoses >= InterAdInterval)
        {
            adGameLoses = 0;
        }
    }

    void OnApplicationQuit()
    {
        GoogleAnalytics.LogEvent("Record score", "Player stats", recordScore.ToString());
        GoogleAnalytics.LogEvent("Sum scores", "Player stats", sumScore.ToString());
        GoogleAnalytics.LogEvent("Num of games", "Player stats", numOfGames.ToString());
        GoogleAnalytics.LogEvent("Average score", "Player stats", (sumScore / numOfGames).ToString());
    }
}
