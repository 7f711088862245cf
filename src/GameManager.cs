/*
 * Holds the static instance, saves the time to PlayerPrefs under "Time" whenever the app loses
 * focus or quits, and, after a collect button pays out, resets the hook and the UI to the menu.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public int offlineGet;

    public System.TimeSpan timeSpan;
    public System.TimeSpan lasttimeSpan;
    public System.TimeSpan timeOff;

    void Awake()
    {
        instance = this;
    }

    void OnApplicationFocus(bool focus)
    {
        if (!focus)
        {
            saveTime();
        }
    }

    void OnApplicationQuit()
    {
        saveTime();
    }

    void saveTime()
    {
        // Saved as the TimeSpan string of the UTC time since the Unix epoch; focus loss and quit
        // each overwrite it.
        PlayerPrefs.SetString("Time", (System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, 0)).ToString());
    }

    // The collect buttons of the score and offline panels call this after the money.
    public void backToMenu()
    {
        HookManager.instance.isDown = false;
        UIManager.instance.setScoreCollectBtn(false);
        UIManager.instance.setOfflineGetUI(false);
        ScoreManager.instance.textNiceFishing.transform.localScale = Vector3.zero;
        UIManager.instance.setMenuUI();
    }
}
