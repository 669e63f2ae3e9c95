/*
 * Wraps PlayerPrefs for integer values; the presence of the MusicEnabled key marks that defaults
 * were written, and those defaults are music on with highscore 0.
 */
using UnityEngine;

public class DataHandler : MonoBehaviour
{
    public void saveIntegerData(string key, int data)
    {
        PlayerPrefs.SetInt(key, data);
    }

    public int getIntegerData(string key)
    {
        // A key that was never saved reads as 0.
        return PlayerPrefs.GetInt(key);
    }
    
    public bool isAlreadySaved()
    {
        if (PlayerPrefs.HasKey("MusicEnabled"))
        {
            return true;
        }

        return false;
    }

    public void createDefaultSave()
    {
        PlayerPrefs.SetInt("MusicEnabled", 1);
        PlayerPrefs.SetInt("Highscore", 0);
    }
}
