/*
 * Starts Google Play sign-in when the user is not already signed in, then counts transitionTimer
 * down each frame and loads the main menu once it reaches zero.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScreenHandler : MonoBehaviour
{
    public float transitionTimer;

    void Start()
    {
        Time.timeScale = 1;

        // NetworkManager.Instance must already be set by that object's Awake.
        if (!NetworkManager.Instance.isConnectedToGooglePlayServices())
        {
            NetworkManager.Instance.connectToGooglePlayServices();
        } else if(NetworkManager.Instance.isConnectedToGooglePlayServices())
        {
            
        }
    }

    // Update is called once per frame
    void Update()
    {
        transitionTimer = transitionTimer - Time.smoothDeltaTime;

        if (transitionTimer <= 0)
        {
            SceneManager.LoadScene("MainMenuScreen");
        }

    }
}
