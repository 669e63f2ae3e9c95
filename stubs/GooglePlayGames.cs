// Stand-in for Google Play Games with Unity's Social front: a local player signs in once the platform is active;
// achievements and the best score per leaderboard are kept in memory and printed. No network.
using System;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.OurUtils;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames.OurUtils
{
    public static class Logger
    {
        public static void d(string message)
        {
            Console.WriteLine("[Play Games] " + message);
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; private set; }
        public readonly LocalUser localUser = new LocalUser();
        public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        public readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            UnityEngine.Social.Active = Instance;
            return Instance;
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            // Prints the best score kept for the board instead of opening Google Play's
            // leaderboard screen as the real call does.
            Logger.d("leaderboard " + leaderboardId + ": " + (scores.TryGetValue(leaderboardId, out long score) ? score.ToString() : "no score"));
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public class LocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = Social.Active != null;
            Logger.d(authenticated ? "signed in" : "sign-in failed: no active platform");
            callback(authenticated);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        // none until PlayGamesPlatform.Activate()
        public static PlayGamesPlatform Active;

        public static LocalUser localUser { get { return Active != null ? Active.localUser : new LocalUser(); } }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (localUser.authenticated && progress > Active.achievements.GetValueOrDefault(achievementID))
            {
                Active.achievements[achievementID] = progress;
                Logger.d("achievement " + achievementID + " " + progress + "%");
            }
            callback(localUser.authenticated);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (localUser.authenticated && score > Active.scores.GetValueOrDefault(board))
            {
                Active.scores[board] = score;
                Logger.d("score " + score + " on " + board);
            }
            callback(localUser.authenticated);
        }

        public static void ShowAchievementsUI()
        {
            // Prints the ids of the reported achievements, or that no one is signed in, where
            // Unity opens the achievements screen.
            Logger.d("achievements: " + (localUser.authenticated ? string.Join(", ", Active.achievements.Keys) : "not signed in"));
        }
    }
}
