/*
 * Runs one round of play as a per-scene object that other scripts reach through Instance:
 * BallManager raises currentScore, DeadZone sets gameOver, and TouchHandler reads gamePaused,
 * gameOver and maxPlaceableWallCount. Each frame it reports score achievements through the Social
 * API, refreshes the UI, and at scores 5, 20 and 40 spawns another ball and allows one more wall.
 * On game over it shows an ad if one is due, saves and posts a new highscore, shows the game-over
 * menu and stops the music. Buttons reload the scene, pause or resume, and open the leaderboard or
 * achievement screens.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class GameScreenHandler : MonoBehaviour
{
    private static GameScreenHandler instance;
    public static GameScreenHandler Instance { get { return instance; } }

    public Text score_txt;
    public int currentScore;
    public GameObject ballPrefab;

    public GameObject backgroundMusicHandler;

    public Button Pause_btn;

    public AudioClip failedSound;

    public bool gamePaused;
    public bool gameOver;

    public GameObject pauseMenu;
    public GameObject gameOverMenu;

    public Text highScore_txt;

    public int maxPlaceableWallCount = 3;

    public AudioClip clickSound;

    public Sprite[] characters;

    DataHandler dataHandler = new DataHandler();

    void Awake()
    {
        instance = GetComponent<GameScreenHandler>();
    }

    // Start is called before the first frame update
    void Start()
    {
        gameOverMenu.gameObject.SetActive(false);

        // The music source is found by name, so an object with that name must exist when this
        // scene starts or the lines below fail.
        backgroundMusicHandler = GameObject.Find("BackgroundMusicSource");

        // BallManager sets timeScale to 0 while paused, so this starts the scene with time running
        // again.
        Time.timeScale = 1;

        if (dataHandler.getIntegerData("MusicEnabled") == 1)
        {
            backgroundMusicHandler.GetComponent<AudioSource>().volume = 1;
        }

        backgroundMusicHandler.GetComponent<AudioSource>().Play();

    }

    void Update()
    {
        // A report is sent on every frame that the score sits on one of these values; 5, 20 and 40
        // last only one frame because checkBallSpawningState moves the score past them afterwards.
        switch (currentScore)
        {
            
            case 1:
                Social.ReportProgress(LannetoGooglePlay.achievement_first_bounce, 100.00, (bool success) => { });
                break;
            case 5:
                Social.ReportProgress(LannetoGooglePlay.achievement_5_bounces_in_one_game, 100.00, (bool success) => { });
                break;
            case 20:
                Social.ReportProgress(LannetoGooglePlay.achievement_20_bounces_in_one_game, 100.00, (bool success) => { });
                break;
            case 40:
                Social.ReportProgress(LannetoGooglePlay.achievement_40_bounces_in_one_game, 100.00, (bool success) => { });
                break;
            case 50:
                Social.ReportProgress(LannetoGooglePlay.achievement_50_bounces_in_one_game, 100.00, (bool success) => { });
                break;
            case 60:
                Social.ReportProgress(LannetoGooglePlay.achievement_60_bounces_in_one_game, 100.00, (bool success) => { });
                break;

        }

        updateUI();
        checkBallSpawningState();
        
    }

    private void checkBallSpawningState()
    {
        // Moving the score one past the trigger makes each spawn happen once; reaching 5 spawns a
        // ball, sets the score to 6 and raises the wall limit to 4.
        switch (currentScore)
        {
            case 5:
                Instantiate(ballPrefab, new Vector2(0, 2), Quaternion.identity);
                currentScore = 6;
                maxPlaceableWallCount = 4;
                break;
            case 20:
                Instantiate(ballPrefab, new Vector2(0, 2), Quaternion.identity);
                currentScore = 21;
                maxPlaceableWallCount = 5;
                break;
            case 40:
                Instantiate(ballPrefab, new Vector2(0, 2), Quaternion.identity);
                currentScore = 41;
                maxPlaceableWallCount = 6;
                break;
        }
    }

    public void updateUI()
    {
        score_txt.text = currentScore.ToString();

        if (gamePaused)
        {
            pauseMenu.gameObject.SetActive(true);
        }
        else if (!gamePaused)
        {
            pauseMenu.gameObject.SetActive(false);
        }

        // gameOver stays true until the scene reloads, so this block, including the ad check and
        // highscore check, runs again every frame.
        if (gameOver)
        {
            AdManager.Instance.showAd();

            Debug.Log(dataHandler.getIntegerData("Highscore"));

            checkHighScoreChanges();

            gameOverMenu.gameObject.SetActive(true);
            Pause_btn.gameObject.SetActive(false);

            highScore_txt.text = "Highscore " + dataHandler.getIntegerData("Highscore");
            gameOverMenu.GetComponent<Animator>().SetBool("gameOver", true);
            backgroundMusicHandler.GetComponent<AudioSource>().volume = 0;
            backgroundMusicHandler.GetComponent<AudioSource>().Stop();
        }
    }

    private void checkHighScoreChanges()
    {
        // Saves and reports only when the round beats the stored value; a tie leaves it unchanged.
        if (currentScore > dataHandler.getIntegerData("Highscore"))
        {
            dataHandler.saveIntegerData("Highscore", currentScore);
            Social.ReportScore(dataHandler.getIntegerData("Highscore"), LannetoGooglePlay.leaderboard_bounces, (bool success) => { });
        }
    }

    public void RestartBtnClick()
    {
        // Reloading the scene creates fresh objects, which resets score, flags and the wall limit.
        SceneManager.LoadScene("GameScreen");
    }

    public void PauseBtnClick()
    {

        backgroundMusicHandler.GetComponent<AudioSource>().PlayOneShot(clickSound);

        // Pausing is ignored until the first touch has started the round.
        if (TouchHandler.Instance.alreadyTouched)
        {
            gamePaused = true;
        }
        
    }

    public void ResumeBtnClick()
    {
        gamePaused = false;
    }

    public void LearboardBtnClick()
    {
        PlayGamesPlatform.Instance.ShowLeaderboardUI(LannetoGooglePlay.leaderboard_bounces);
    }

    public void AchievementBtnClick()
    {
        Social.ShowAchievementsUI();
    }
}
