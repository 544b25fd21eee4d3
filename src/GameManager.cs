using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds the game's state (home screen, play, pause, game over), keeps an unfinished game across
/// an application pause or quit, and moves between games.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    enum GameState
    {
        Home,
        Play,
        Pause,
        GameOver
    }

    /// <summary>
    /// Set by Retry, so the reloaded Main scene starts the new game without the home screen.
    /// </summary>
    static bool skipHome;

    public HexGridManager hexGridManager;

    public bool IsPowerUpAble = true;
    public bool IsReviveRequested;

    private GameState state = GameState.Home;

    public PanelManager PanelMngr { get; private set; }
    public ScoreManager ScoreMngr { get; private set; }
    public SoundManager SoundMngr { get; private set; }

    void Awake()
    {
        Instance = this;
        GameObject canvas = GameObject.Find("Canvas");
        PanelMngr = canvas.GetComponent<PanelManager>();
        ScoreMngr = canvas.GetComponent<ScoreManager>();
        SoundMngr = canvas.GetComponent<SoundManager>();
    }

    void Start()
    {
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString(HexGridManager.PrefsHexGridString)))
        {
            // An unfinished game was stored: it comes back behind the welcome-back panel; the
            // score counts the red packets it has already paid from "Times".
            ScoreMngr.Score = ScoreMngr.LastScore;
            hexGridManager.RestoreHexGrid();
            StartPlay();
            state = GameState.Pause;
            PanelMngr.ShowWelcomeBack();
        }
        else
        {
            // A new game counts its red packets (one each 100 points) from the start.
            PlayerPrefs.SetInt("Times", 0);
            if (skipHome)
            {
                skipHome = false;
                StartPlay();
            }
            else
            {
                PanelMngr.ShowHomePanel();
            }
        }
    }

    /// <summary>
    /// The home screen's play button.
    /// </summary>
    public void OnClickPlayButton()
    {
        StartPlay();
    }

    void StartPlay()
    {
        PanelMngr.CloseHomePanel();
        state = GameState.Play;
    }

    public bool IsPlay()
    {
        return state == GameState.Play;
    }

    public bool IsPause()
    {
        return state == GameState.Pause;
    }

    public void Pause(bool showPanel)
    {
        state = GameState.Pause;
        if (showPanel)
        {
            PanelMngr.ShowPausePanel();
        }
    }

    public void Unpause()
    {
        PanelMngr.ClosePausePanel();
        state = GameState.Play;
    }

    /// <summary>
    /// Ends the game once; the game-over panel calls it again when it opens.
    /// </summary>
    public void GameOver()
    {
        if (state == GameState.GameOver)
        {
            return;
        }
        state = GameState.GameOver;
        MissionAbandon();
        PanelMngr.ShowGameOverPanel();
        DontDestroyOnloadObject.GameCount++;
    }

    public void Revive(int secondsLeft, bool result)
    {
        if (result)
        {
            PanelMngr.CloseGameOverPanel();
            hexGridManager.Revive();
            state = GameState.Play;
        }
        else
        {
            GameOver();
        }
    }

    /// <summary>
    /// Drops the stored board of the running game.
    /// </summary>
    public void MissionAbandon()
    {
        PlayerPrefs.DeleteKey(HexGridManager.PrefsHexGridString);
        PlayerPrefs.DeleteKey(HexGridManager.PrefsHexGroupString);
    }

    public void Retry(bool fromPause)
    {
        skipHome = true;
        SceneManager.LoadScene("Main");
    }

    public void CallBackToMainMenuLocation()
    {
        SceneManager.LoadScene("Main");
    }

    public void Restart()
    {
        SceneManager.LoadScene(0);
    }

    void StoreGame()
    {
        if (IsPlay() || IsPause())
        {
            hexGridManager.StoreHexGrid();
            ScoreMngr.StoreBestAndLastScore();
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            StoreGame();
        }
    }

    void OnApplicationQuit()
    {
        StoreGame();
    }
}
