/*
 * Picks a random background color for the attached camera when the scene starts.
 */
using UnityEngine;

public class GameBackgroundHandler : MonoBehaviour
{
    public int backgroundColorIndex;
    public Color[] backgroundColor = new Color[6];
    // Start is called before the first frame update
    void Start()
    {
        backgroundColor[0] = new Color(0.99f, 0.1f, 0.1f);
        backgroundColor[1] = new Color(0.83f, 0.1f, 0.99f);
        backgroundColor[2] = new Color(0.1f, 0.18f, 0.99f);
        backgroundColor[3] = new Color(0.03f, 0.6f, 0.08f);
        backgroundColor[4] = new Color(0.99f, 0.39f, 0f);


        // Integer Range excludes 5, so the index is 0 to 4 and matches the five colors set above;
        // the sixth array slot is never chosen.
        backgroundColorIndex = Random.Range(0, 5);

        GetComponent<Camera>().backgroundColor = backgroundColor[backgroundColorIndex];
    }

}
