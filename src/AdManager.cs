/*
 * Shows a video ad once adCounter reaches the inspector-set adShowCount, then resets the count.
 * DeadZone raises the counter and GameScreenHandler calls showAd on game over.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour
{
    public int adCounter;
    public int adShowCount;

    private static AdManager instance;
    public static AdManager Instance { get { return instance; } }

    void Awake()
    {
        instance = GetComponent<AdManager>();
    }

    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(gameObject);

        adCounter = 0;
    }

    public void showAd()
    {
        if (Advertisement.IsReady())
        {
            // The counter resets only when an ad is actually shown, so while ads are not ready the
            // count keeps growing.
            if (adCounter >= adShowCount)
            {
                Advertisement.Show("video");
                adCounter = 0;
            }
        }
    }
}
