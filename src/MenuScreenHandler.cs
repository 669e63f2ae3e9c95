/*
 * Runs the main menu: on start it writes default prefs if none exist, applies the saved music
 * setting to a background music source and keeps that source alive across scene loads. The music
 * button flips the stored MusicEnabled value, then checkUIState rereads it to set the button
 * sprite and the volume. The other buttons play a click sound, then load the game scene, quit or
 * open a store page.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuScreenHandler : MonoBehaviour
{
    public GameObject backgroundMusicSource;
    public Button musicEnabledBtn;
    public Sprite musicEnabledSprite;
    public Sprite musicDisabledSprite;

    public int musicEnabled;

    public AudioClip clickSound;

    private string moreGameStoreURL = "https://play.google.com/store/apps/developer?id=LanneTo";

    DataHandler dataHandler = new DataHandler();
    // Start is called before the first frame update
    void Start()
    {
        // Defaults must exist before MusicEnabled is read below, since a missing key reads as 0
        // and a first run would otherwise start muted.
        if (!dataHandler.isAlreadySaved())
        {
            dataHandler.createDefaultSave();
        }

        if (dataHandler.getIntegerData("MusicEnabled") == 1)
        {
            backgroundMusicSource.GetComponent<AudioSource>().volume = 1;
        }
        else
        {
            backgroundMusicSource.GetComponent<AudioSource>().volume = 0;
        }

        // Keeping the source alive lets its audio continue after the game scene loads.
        DontDestroyOnLoad(backgroundMusicSource);

        checkUIState();
    }

    public void StartGameBtnClick()
    {
        backgroundMusicSource.GetComponent<AudioSource>().PlayOneShot(clickSound);

        SceneManager.LoadScene("GameScreen");
    }

    public void ExitGameBtnClick()
    {
        backgroundMusicSource.GetComponent<AudioSource>().PlayOneShot(clickSound);
        Application.Quit();
    }

    public void GetOrbiterBtnClick()
    {
        backgroundMusicSource.GetComponent<AudioSource>().PlayOneShot(clickSound);
        Application.OpenURL(moreGameStoreURL);
    }

    public void MusicBtnClick()
    {
        backgroundMusicSource.GetComponent<AudioSource>().PlayOneShot(clickSound);

        // musicEnabled holds the value read by the last checkUIState, so the toggle stores its
        // opposite and refreshes the button and volume.
        if (musicEnabled == 1)
        {
            dataHandler.saveIntegerData("MusicEnabled", 0);
            checkUIState();
        } else if (musicEnabled == 0)
        {
            dataHandler.saveIntegerData("MusicEnabled", 1);
            checkUIState();
        }
    }

    public void checkUIState()
    {
        musicEnabled = dataHandler.getIntegerData("MusicEnabled");

        if (musicEnabled == 1)
        {
            musicEnabledBtn.GetComponent<Image>().sprite = musicEnabledSprite;
            backgroundMusicSource.GetComponent<AudioSource>().volume = 1;
        }
        else
        {
            musicEnabledBtn.GetComponent<Image>().sprite = musicDisabledSprite;
            backgroundMusicSource.GetComponent<AudioSource>().volume = 0;
        }

    }

    

}
