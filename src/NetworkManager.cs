/*
 * Holds the Google Play Games sign-in state in a singleton that survives scene loads.
 * connectToGooglePlayServices activates the platform as the Social backend, then signs in
 * asynchronously and records the outcome in loggedInToGooglePlay. isConnectedToGooglePlayServices
 * reads the local user's state and copies it into the same flag; the other two methods forward an
 * achievement unlock or a leaderboard score.
 */
using GooglePlayGames.BasicApi;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.OurUtils;

public class NetworkManager : MonoBehaviour
{
    public bool loggedInToGooglePlay;
    private static NetworkManager instance;
    public static NetworkManager Instance { get { return instance; } }

    void Awake()
    {
        instance = GetComponent<NetworkManager>();
    }

    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void connectToGooglePlayServices()
    {
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.Activate();

        // The callback runs after sign-in finishes, so loggedInToGooglePlay keeps its earlier
        // value until then.
        Social.localUser.Authenticate(success =>
        {
            if (success)
            {
                loggedInToGooglePlay = true;

            }
            else
            {
                loggedInToGooglePlay = false;
            }
        });
    }

    public void updateAchievement(string achievementID)
    {
        // Progress 100 marks the achievement fully unlocked; the result is ignored.
        Social.ReportProgress(achievementID, 100.00, (bool success) => { });
    }

    public void postScoreToLeaderboard(int scoreToPost)
    {
        Social.ReportScore(scoreToPost, LannetoGooglePlay.leaderboard_bounces, (bool success) => { });
    }

    public bool isConnectedToGooglePlayServices()
    {
        if (Social.localUser.authenticated)
        {
            loggedInToGooglePlay = true;
            return (true);
        }
        else if (!Social.localUser.authenticated)
        {
            loggedInToGooglePlay = false;
            return (false);
        }
        return false;
    }

}
