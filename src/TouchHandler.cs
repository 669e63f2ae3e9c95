/*
 * Turns clicks on this object into play. The first click hides the tutorial and spawns the first
 * ball. Each click, including the first, places a wall at the pointer while placedWalls is below
 * GameScreenHandler's limit and the game is neither paused nor over. WallManager lowers
 * placedWalls when a hit wall is removed.
 */
using UnityEngine;

public class TouchHandler : MonoBehaviour
{
    private static TouchHandler instance;
    public static TouchHandler Instance { get { return instance; } }

    public Camera gameCamera;

    public GameObject wall;
    public bool alreadyTouched;

    public GameObject ballPrefab;
    public GameObject gameStartTutorial;
    public GameObject gameScreenHandler;

    public int placedWalls;

    public Vector2 touchPosition = new Vector2();
    
    void Awake()
    {
        instance = GetComponent<TouchHandler>();
    }

    private void OnMouseDown()
    {
        if (!alreadyTouched)
        {
            alreadyTouched = true;
            gameStartTutorial.gameObject.SetActive(false);
            Instantiate(ballPrefab, new Vector2(0, 2), Quaternion.identity);
        }

        if (placedWalls < GameScreenHandler.Instance.maxPlaceableWallCount && !GameScreenHandler.Instance.gamePaused && !GameScreenHandler.Instance.gameOver)
        {
            // ScreenToWorldPoint maps the pointer into world space; the wall is then placed at z =
            // 0.
            touchPosition = gameCamera.ScreenToWorldPoint(Input.mousePosition);

            Instantiate(wall, new Vector3(touchPosition.x, touchPosition.y, 0), Quaternion.identity);

            placedWalls++;
        }
        
    }
}
