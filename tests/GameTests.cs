/*
 * Drives the game end to end through Host, one line at a time, and checks the returned status
 * lines, the text written to the console and script fields found among the live objects. Each test
 * object gets its own temporary PlayerPrefs file and captures the console, so saved settings and
 * printed audio, ad and Play Games lines can be asserted. start builds a fresh Host on that file,
 * play feeds lines and returns the last status, and inGame reaches the game screen. launch fixes
 * the ball's random x before the first touch.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class GameTests
{
    readonly StringWriter output = new StringWriter();
    /// <summary>
    /// GetTempFileName creates the file empty, so the first Host reads no saved values.
    /// </summary>
    readonly string prefs = Path.GetTempFileName();
    Host host;

    public GameTests()
    {
        // The captured text builds up over the whole test, across restarts.
        Console.SetOut(output);
    }

    // a new start on this test's PlayerPrefs file
    string start(params string[] lines)
    {
        // The new Host resets Engine but rereads this test's file, so values saved earlier in the
        // test are loaded again.
        host = new Host(prefs);
        return play(lines);
    }

    string play(params string[] lines)
    {
        // ToArray makes every line step, in order, before Last picks the final status; with no
        // lines Last throws.
        return lines.Select(host.Step).ToArray().Last();
    }

    string inGame(params string[] lines)
    {
        // "frames 130" runs 131 frames, past the splash screen; the click's own frame builds the
        // game scene, and "frames 1" runs two more frames so its scripts start.
        start("frames 130", "click StartGame", "frames 1");
        // An extra "frames 1" follows the given lines, so the result is the status two frames
        // after the last of them; inGame() with no lines returns a fresh game's status.
        return play(lines.Append("frames 1").ToArray());
    }

    // the first touch launches a ball whose random x is randomX
    string launch(int randomX)
    {
        // The prefab is changed, not a live ball, so only balls instantiated afterwards take the
        // value.
        BallManager prefab = TouchHandler.Instance.ballPrefab.GetComponent<BallManager>();
        prefab.minRandomX = randomX;
        prefab.maxRandomX = randomX;
        // The screen centre maps to the world origin: (540 - 540) / 192 = 0 and (960 - 960) / 192
        // = 0.
        return play("touch 540 960");
    }

    static BallManager firstBall()
    {
        // Live objects are searched in creation order, so this is the earliest active ball.
        return Object.FindObjectsOfType<BallManager>()[0];
    }

    [Fact]
    public void SplashSignsInThenOpensTheMenuWhateverIsTyped()
    {
        host = new Host(prefs);
        Assert.False(NetworkManager.Instance.isConnectedToGooglePlayServices());
        // Refused lines run no frame, so the splash state is untouched.
        Assert.StartsWith("can't", play("jump"));
        Assert.StartsWith("can't", play("click Pause"));
        // After these 111 frames the splash screen still shows.
        Assert.Equal("scene=SplashScreen", play("frames 110"));
        Assert.True(NetworkManager.Instance.loggedInToGooglePlay);
        // 21 more frames move on to the menu.
        Assert.StartsWith("scene=MainMenuScreen", play("frames 20"));
    }

    [Fact]
    public void MenuFollowsTheSavedMusicSetting()
    {
        Assert.EndsWith("music=1 sprite=MusicOn", start("frames 130"));
        // The file holds the values in the order they were first set.
        Assert.Equal(new[] { "MusicEnabled=1", "Highscore=0" }, File.ReadAllLines(prefs));
        Assert.EndsWith("music=0 sprite=MusicOff", play("click Music"));
        // A new start rereads MusicEnabled from the file, so the menu opens muted.
        Assert.EndsWith("music=0 sprite=MusicOff", start("frames 130"));
        Assert.EndsWith("music=1 sprite=MusicOn", play("click Music"));
    }

    [Fact]
    public void StartButtonOpensTheGameAtTheSavedVolume()
    {
        start("frames 130", "click Music");
        Assert.Contains("scene=GameScreen score=0 balls=0 walls=0/3 tutorial=True paused=False over=False highscore=\"\" music=0,playing", play("click StartGame", "frames 1"));
    }

    [Fact]
    public void ExitButtonQuits()
    {
        start("frames 130", "click ExitGame");
        Assert.True(host.quit);
        Assert.Contains("[Application] quit", output.ToString());
    }

    [Fact]
    public void MoreGamesButtonOpensTheStorePage()
    {
        start("frames 130", "click GetOrbiter");
        Assert.Contains("[Application] open https://play.google.com/store/apps/developer?id=LanneTo", output.ToString());
    }

    [Fact]
    public void BackgroundIsOneOfTheFiveColours()
    {
        string[] colours = { "0.99,0.1,0.1", "0.83,0.1,0.99", "0.1,0.18,0.99", "0.03,0.6,0.08", "0.99,0.39,0" };
        // Substring(11) drops the eleven characters of "background="; the list holds the colours
        // as status prints them, with at most two decimals.
        Assert.Contains(inGame().Split(' ').Single(p => p.StartsWith("background=")).Substring(11), colours);
    }

    [Fact]
    public void TouchesLaunchABallAndPlaceWallsUpToTheLimit()
    {
        Assert.Contains("balls=1 walls=1/3 tutorial=False", inGame("touch 540 960"));
        Assert.Contains("balls=1 walls=3/3", play("touch 1080 1920", "touch 0 0", "touch 0 0"));
        // "touch 1080 1920" is the top right corner: (1080 - 540) / 192 = 2.8125 and (1920 - 960)
        // / 192 = 5. It placed the second wall.
        Assert.Equal(new Vector3(2.8125f, 5, 0), Object.FindObjectsOfType<WallManager>()[1].transform.position);
        // While paused, the touch places no wall.
        Assert.Contains("walls=1/3 tutorial=False paused=True", inGame("touch 540 960", "click Pause", "touch 0 0"));
        // After game over a touch places no wall either.
        Assert.Contains("walls=1/3 tutorial=False paused=False over=True", play("click Resume", "fall", "touch 0 0"));
    }

    [Fact]
    public void BallScoresOnWallsAndBouncesOffTheBorders()
    {
        inGame();
        Assert.Contains("velocity=2,2", launch(2));
        // The line moves the ball to x=1, then reports the collision to the ball and the wall.
        Assert.Contains("score=1 ", play("hit Wall 1"));
        Assert.Contains("[Audio] Hit", output.ToString());
        Assert.EndsWith("velocity=5,7.5", play("frames 1"));
        Assert.EndsWith("velocity=5,2", play("hit BorderTop 0"));
        Assert.EndsWith("velocity=2.5,2", play("hit BorderRight 0"));
        Assert.Equal(-1, firstBall().direction);
        Assert.EndsWith("velocity=5,2", play("hit BorderLeft 0"));
        Assert.Equal(1, firstBall().direction);
    }

    [Fact]
    public void LaunchDirectionFollowsTheSignOfTheRandomX()
    {
        inGame();
        Assert.EndsWith("velocity=0,2", launch(0));
        Assert.Equal(-1, firstBall().direction);
    }

    [Fact]
    public void HitWallsGoAfterTheirTimerAndAllGoAtGameOver()
    {
        // The hit wall's collider is disabled, so a later "hit Wall" line picks the next enabled
        // wall.
        Assert.Contains("walls=2/3", inGame("touch 540 960", "touch 540 960", "hit Wall 0"));
        WallManager hitWall = Object.FindObjectsOfType<WallManager>()[0];
        Assert.False(hitWall.GetComponent<BoxCollider2D>().enabled);
        Assert.True(hitWall.animator.GetBool("hitted"));
        // "frames 20" runs 21 frames, enough for the hit wall to go.
        Assert.Contains("walls=1/3", play("frames 20"));
        Assert.Single(Object.FindObjectsOfType<WallManager>());
        play("fall");
        // The game over removes the remaining wall.
        Assert.Empty(Object.FindObjectsOfType<WallManager>());
    }

    [Fact]
    public void ScoreBringsBallsWallsAndAchievements()
    {
        inGame();
        launch(2);
        List<int> limits = new List<int>();
        for (int hits = 0; hits < 57; hits++)
        {
            // Each round places a wall if below the limit, hits the earliest enabled wall and
            // waits 21 frames for it to go.
            play("touch 540 960", "hit Wall 0", "frames 20");
            limits.Add(GameScreenHandler.Instance.maxPlaceableWallCount);
        }
        Assert.Equal(new[] { 3, 4, 5, 6 }, limits.Distinct());
        Assert.Contains("score=60 balls=4 walls=1/6", play("frames 1"));
        // 120 is the forceMutliplierLimit that Host sets on the ball prefab.
        Assert.Equal(120, firstBall().forceMultiplier);
        // Every public field of LannetoGooglePlay is read as a static string id.
        string[] ids = typeof(LannetoGooglePlay).GetFields().Select(f => (string)f.GetValue(null)).ToArray();
        Assert.Equal(6, PlayGamesPlatform.Instance.achievements.Keys.Intersect(ids).Count());
        Rigidbody2D[] bodies = Object.FindObjectsOfType<Rigidbody2D>();
        float[] speeds = { bodies[0].velocity.y, bodies[1].velocity.y };
        // The target skips the first ball, so the first two balls collide; each change in vertical
        // speed is compared after rounding to three decimals.
        play("hit Ball 0.5");
        Assert.Equal((3.5, 2.5), (Math.Round(bodies[0].velocity.y - speeds[0], 3), Math.Round(bodies[1].velocity.y - speeds[1], 3)));
    }

    [Fact]
    public void DeadZoneEndsTheGameAndSavesTheHighscore()
    {
        inGame("touch 540 960", "touch 540 960", "hit Wall 0", "hit Wall 0");
        // The same fall also stops the music and writes the highscore text.
        Assert.Contains("paused=False over=True highscore=\"Highscore 2\" music=0,stopped", play("fall"));
        Assert.False(GameScreenHandler.Instance.Pause_btn.gameObject.activeSelf);
        Assert.Contains("Highscore=2", File.ReadAllLines(prefs));
        // ReportScore prints only when the score beats the one kept for that board, and none is
        // kept yet here.
        Assert.Contains("[Play Games] score 2 on " + LannetoGooglePlay.leaderboard_bounces, output.ToString());
    }

    [Fact]
    public void VideoAdAfterEveryThirdGameOver()
    {
        inGame("touch 540 960", "fall", "fall", "fall");
        // The three falls end one game and count once.
        Assert.Equal(1, AdManager.Instance.adCounter);
        play("click Restart", "frames 1", "touch 540 960", "fall");
        Assert.DoesNotContain("[Ads]", output.ToString());
        play("click Restart", "frames 1", "touch 540 960", "fall", "frames 5");
        // Only the third game over shows the ad, and only once.
        Assert.Single(output.ToString().Split('\n'), l => l.StartsWith("[Ads] video ad shown"));
    }

    [Fact]
    public void PauseAfterTheFirstTouchStopsTimeUntilResume()
    {
        Assert.Contains("paused=False", inGame("click Pause"));
        // Pause is ignored before the first touch but works after it.
        Assert.Contains("paused=True", play("touch 540 960", "click Pause"));
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("paused=False", play("click Resume"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void RestartStartsANewGameAndKeepsTheHighscore()
    {
        inGame("touch 540 960", "hit Wall 0", "fall", "click Restart");
        // Restart clears score and walls, and the highscore text stays empty until the next game
        // over.
        Assert.Contains("score=0 balls=0 walls=0/3 tutorial=True paused=False over=False highscore=\"\" music=1,playing", play("frames 1"));
        Assert.Contains("highscore=\"Highscore 1\"", play("touch 540 960", "fall"));
        Assert.Contains("Highscore=1", File.ReadAllLines(prefs));
    }

    [Fact]
    public void LeaderboardAndAchievementButtonsShowWhatWasReported()
    {
        // Both buttons need the game-over menu, which the fall showed.
        inGame("touch 540 960", "hit Wall 0", "fall", "click Learboard", "click Achievement");
        Assert.Contains("[Play Games] leaderboard " + LannetoGooglePlay.leaderboard_bounces + ": 1", output.ToString());
        Assert.Contains("[Play Games] achievements: " + LannetoGooglePlay.achievement_first_bounce, output.ToString());
    }

    [Fact]
    public void NetworkManagerReportsAfterSignIn()
    {
        // The splash scripts start during these frames and sign in to the Play Games platform.
        start("frames 1");
        Assert.True(NetworkManager.Instance.isConnectedToGooglePlayServices());
        NetworkManager.Instance.updateAchievement("A");
        NetworkManager.Instance.postScoreToLeaderboard(7);
        // updateAchievement reports full progress, 100.
        Assert.Equal(100, PlayGamesPlatform.Instance.achievements["A"]);
        Assert.Equal(7, PlayGamesPlatform.Instance.scores[LannetoGooglePlay.leaderboard_bounces]);
    }
}
