/*
 * Stands in for the Unity player: it registers one builder per scene with Engine, then turns each
 * line given to Step into one engine event, followed by a frame and a one-line status. The
 * constructor resets Engine's static state, drops any Play Games platform and points PlayerPrefs
 * at the given file. Only then does it queue the splash scene and run the first frame, which
 * builds it. Each builder creates its scene's objects and hands them to the scripts through their
 * fields. Through enter it records the scene name, the object that receives button messages and
 * the clickable buttons, which status and Step read back. Lines that match no command, or whose
 * targets are not live, are refused without running a frame.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Plays the Unity player's part: builds the scenes and prefabs, runs the frames and turns typed lines into
// touches, clicks, collisions and falls.
public class Host
{
    /// <summary>
    /// Name of the scene last built, set by enter; status chooses its report from it.
    /// </summary>
    string scene;
    /// <summary>
    /// Object whose scripts receive the NameBtnClick messages; null on the splash screen, which has
    /// no buttons.
    /// </summary>
    GameObject screenHandler;
    // each button, with the object that must be shown for it to work (null: always shown)
    readonly Dictionary<string, GameObject> buttons = new Dictionary<string, GameObject>();

    /// <summary>
    /// Reads the engine flag that Application.Quit sets; Program stops reading input once it is
    /// true.
    /// </summary>
    public bool quit { get { return Engine.quit; } }

    public Host(string playerPrefsPath)
    {
        // Float parsing in Step and the numbers in the status use a dot whatever the machine's
        // culture, so "touch 540.5 960" and "velocity=2.5,2" read the same everywhere.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Engine is static, so without this a second Host, as each test's start makes, would
        // inherit the last one's objects, quit flag and time scale.
        Engine.Reset();
        // Forgets any platform a previous Host activated, so the splash scene has to sign in
        // again.
        Social.Active = null;
        // Setting the path loads the saved ints at once; a missing file starts empty.
        PlayerPrefs.filePath = playerPrefsPath;
        // Engine.Frame calls these builders by name when a load is pending, after removing every
        // live object not kept on load.
        Engine.scenes["SplashScreen"] = buildSplashScreen;
        Engine.scenes["MainMenuScreen"] = buildMainMenuScreen;
        Engine.scenes["GameScreen"] = buildGameScreen;
        // LoadScene only queues the name; the frame below finds no behaviours, then builds the
        // splash screen, whose scripts start on the next frame.
        SceneManager.LoadScene("SplashScreen");
        Engine.Frame();
    }

    /// <summary>
    /// Applies one command, then runs one frame and returns the status, so "frames 3" runs four
    /// frames in all; refused lines return a message and run no frame.
    /// </summary>
    public string Step(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        float x = 0;
        float y = 0;
        // Looked up before the command runs; each is null when no active live object matches, and
        // touch, hit or fall is then refused.
        BallManager ball = Object.FindObjectsOfType<BallManager>().FirstOrDefault();
        GameObject touchArea = GameObject.Find("TouchHandler");
        GameObject deadZone = GameObject.Find("DeadZone");
        // Only three-word lines look for a target: the first enabled collider whose object has
        // that name, skipping the first ball, so "hit Ball 0.5" picks a second ball.
        GameObject other = words.Length == 3 ? Object.FindObjectsOfType<Collider2D>().FirstOrDefault(c => c.enabled && c.gameObject.name == words[1] && c.gameObject != ball?.gameObject)?.gameObject : null;

        if (command == "frames" && words.Length == 2 && int.TryParse(words[1], out int frames))
        {
            for (int i = 0; i < frames; i++)
            {
                Engine.Frame();
            }
        }
        else if (command == "touch" && words.Length == 3 && float.TryParse(words[1], out x) && float.TryParse(words[2], out y) && touchArea != null)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            // The handler reads the pixels from Input.mousePosition; with this camera "touch 540
            // 960" lands on the world origin.
            touchArea.SendMessage("OnMouseDown");
        }
        else if (command == "click" && words.Length == 2 && buttons.TryGetValue(words[1], out GameObject shown))
        {
            // A known button whose object is hidden does nothing, yet the line still runs a frame
            // and returns the status; a name the scene lacks is refused.
            if (shown == null || shown.activeSelf)
            {
                // For example, "click Music" sends MusicBtnClick.
                screenHandler.SendMessage(words[1] + "BtnClick");
            }
        }
        else if (command == "hit" && ball != null && other != null && float.TryParse(words[2], out x))
        {
            // Only x moves: "hit Wall 1" puts the ball at x=1 at its current height, then both
            // objects get the collision, the ball first.
            ball.transform.position = new Vector3(x, ball.transform.position.y, 0);
            ball.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = other });
            other.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = ball.gameObject });
        }
        else if (line.Trim() == "fall" && ball != null && deadZone != null)
        {
            // The dead zone is handed the ball's collider as the trigger; only the bare word fall,
            // with spaces around it at most, matches.
            deadZone.SendMessage("OnTriggerEnter2D", ball.GetComponent<Collider2D>());
        }
        else
        {
            // Returned before the frame at the end, so a refused line leaves the game as it was.
            return "can't read or do here: " + line;
        }
        Engine.Frame();
        return status();
    }

    /// <summary>
    /// One line of key=value pairs for the current scene; the splash screen reports only its name.
    /// </summary>
    string status()
    {
        if (scene == "MainMenuScreen")
        {
            MenuScreenHandler menu = screenHandler.GetComponent<MenuScreenHandler>();
            // The sprite part is empty while the music button's Image has no sprite.
            return $"scene={scene} music={menu.backgroundMusicSource.GetComponent<AudioSource>().volume} sprite={menu.musicEnabledBtn.GetComponent<Image>().sprite?.name}";
        }
        if (scene == "GameScreen")
        {
            GameScreenHandler game = GameScreenHandler.Instance;
            AudioSource music = GameObject.Find("BackgroundMusicSource").GetComponent<AudioSource>();
            // The first active camera gives the background; the 0.## format prints at most two
            // decimals, so 1 prints as 1 and 0.104 as 0.1.
            Color background = Object.FindObjectsOfType<Camera>()[0].backgroundColor;
            // Prefabs are never live, so this is the first launched ball, or none before the first
            // launch.
            Rigidbody2D ball = Object.FindObjectsOfType<Rigidbody2D>().FirstOrDefault();
            string velocity = ball == null ? "none" : $"{ball.velocity.x:0.##},{ball.velocity.y:0.##}";
            return $"scene={scene} score={game.score_txt.text} balls={Object.FindObjectsOfType<BallManager>().Length} walls={TouchHandler.Instance.placedWalls}/{game.maxPlaceableWallCount} tutorial={TouchHandler.Instance.gameStartTutorial.activeSelf} paused={game.pauseMenu.activeSelf} over={game.gameOverMenu.activeSelf} highscore=\"{game.highScore_txt.text}\" music={music.volume},{(music.isPlaying ? "playing" : "stopped")} background={background.r:0.##},{background.g:0.##},{background.b:0.##} velocity={velocity}";
        }
        return "scene=" + scene;
    }

    /// <summary>
    /// Clears the previous scene's buttons, so each builder must fill buttons after calling this.
    /// </summary>
    void enter(string name, GameObject handler)
    {
        scene = name;
        screenHandler = handler;
        buttons.Clear();
    }

    void buildSplashScreen()
    {
        enter("SplashScreen", null);
        new GameObject("NetworkManager").AddComponent<NetworkManager>();
        // The tests expect a video ad after every third game over with this count.
        new GameObject("AdManager").AddComponent<AdManager>().adShowCount = 3;
        new GameObject("SplashScreenHandler").AddComponent<SplashScreenHandler>().transitionTimer = 2;
    }

    void buildMainMenuScreen()
    {
        GameObject music = new GameObject("BackgroundMusicSource");
        music.AddComponent<AudioSource>().Play();
        Button musicButton = new GameObject("MusicButton").AddComponent<Button>();
        // The Image lets status report the sprite the menu script puts on the button.
        musicButton.gameObject.AddComponent<Image>();
        MenuScreenHandler menu = new GameObject("MenuScreenHandler").AddComponent<MenuScreenHandler>();
        menu.backgroundMusicSource = music;
        menu.musicEnabledBtn = musicButton;
        menu.musicEnabledSprite = new Sprite { name = "MusicOn" };
        menu.musicDisabledSprite = new Sprite { name = "MusicOff" };
        menu.clickSound = new AudioClip { name = "Click" };
        enter("MainMenuScreen", menu.gameObject);
        // null means these always work; Music needs the music button to be active.
        buttons["StartGame"] = null;
        buttons["ExitGame"] = null;
        buttons["GetOrbiter"] = null;
        buttons["Music"] = musicButton.gameObject;
    }

    void buildGameScreen()
    {
        // A prefab is kept out of the live list, so it gets no frames and is not found; it serves
        // only as an Instantiate source, and the field values set here are copied to each ball.
        GameObject ballPrefab = Engine.Prefab("Ball");
        ballPrefab.tag = "Player";
        ballPrefab.AddComponent<Rigidbody2D>();
        // fall needs this collider, which it passes to the dead zone.
        ballPrefab.AddComponent<Collider2D>();
        BallManager ballManager = ballPrefab.AddComponent<BallManager>();
        ballManager.forceStrenght = 300;
        ballManager.forceMultiplierAddValue = 30;
        ballManager.forceMutliplierLimit = 120;
        ballManager.minRandomX = -3;
        ballManager.maxRandomX = 4;
        ballManager.ballHitSound = new AudioClip { name = "Hit" };

        GameObject wallPrefab = Engine.Prefab("Wall");
        wallPrefab.tag = "Wall";
        // BoxCollider2D derives from Collider2D, so placed walls can be named in hit lines.
        wallPrefab.AddComponent<BoxCollider2D>();
        wallPrefab.AddComponent<Animator>();
        wallPrefab.AddComponent<WallManager>();

        Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
        camera.gameObject.AddComponent<GameBackgroundHandler>();

        GameScreenHandler game = new GameObject("GameScreenHandler").AddComponent<GameScreenHandler>();
        game.score_txt = new GameObject("Score").AddComponent<Text>();
        game.ballPrefab = ballPrefab;
        game.Pause_btn = new GameObject("PauseButton").AddComponent<Button>();
        game.pauseMenu = new GameObject("PauseMenu");
        game.gameOverMenu = new GameObject("GameOverMenu");
        game.gameOverMenu.AddComponent<Animator>();
        // Both menus start hidden, so Resume, Restart, Learboard and Achievement clicks are
        // ignored until a script shows them.
        game.pauseMenu.SetActive(false);
        game.gameOverMenu.SetActive(false);
        game.highScore_txt = new GameObject("Highscore").AddComponent<Text>();
        game.clickSound = new AudioClip { name = "Click" };

        TouchHandler touch = new GameObject("TouchHandler").AddComponent<TouchHandler>();
        touch.gameCamera = camera;
        touch.wall = wallPrefab;
        touch.ballPrefab = ballPrefab;
        touch.gameStartTutorial = new GameObject("Tutorial");

        new GameObject("DeadZone").AddComponent<DeadZone>();
        // The borders carry no scripts, so when one is hit only the ball reacts.
        new GameObject("BorderLeft").AddComponent<BoxCollider2D>();
        new GameObject("BorderRight").AddComponent<BoxCollider2D>();
        new GameObject("BorderTop").AddComponent<BoxCollider2D>();

        enter("GameScreen", game.gameObject);
        // Pause works only while its button is active.
        buttons["Pause"] = game.Pause_btn.gameObject;
        buttons["Resume"] = game.pauseMenu;
        buttons["Restart"] = game.gameOverMenu;
        buttons["Learboard"] = game.gameOverMenu;
        buttons["Achievement"] = game.gameOverMenu;
    }
}
