using UnityEngine;

public class ValueController : MonoBehaviour
{
    //Store value here, access it via instance
    public static ValueController instance;

    int playerCredits;
    int playerBestCredits;
    int playTimes;
    string language;

    private void Awake()
    {
        // The first instance survives scene loads; any later copy destroys its own GameObject, so
        // only one holds the values.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(instance);
        }
        else
        {
            if (instance != this)
            {
                Destroy(gameObject);
            }
        }
    }

    // Use this for initialization
    public void initSavedValue()
    {
        // A player with no saved credits starts with 500.
        playerCredits = PlayerPrefs.GetInt(Ultility.SAVE_CREDITS, Ultility.DEFAULT_CREDITS);
        playerBestCredits = PlayerPrefs.GetInt(Ultility.SAVE_BEST_CREDITS, 0);
        playTimes = PlayerPrefs.GetInt(Ultility.SAVE_PLAYTIMES, 0);

        // Counts this launch and saves it at once: a stored 0 becomes 1. A stored -1 (rated)
        // stays, so the rate box never shows again.
        if (playTimes != -1)
            setPlayTimes();

        Debug.Log("best:" + playerBestCredits);
        //just init if user has no prefer lang
        language = PlayerPrefs.GetString(Ultility.SAVE_LANG);

    }
    //use to display ads, will change to -1 after 1st (am at playtimes 0, after 1 play, playtimes is 1)
    public int getPlayTime()
    {
        return playTimes;
    }

    //after showed, set play time to x to never show again
    public void disablePlayTime()
    {
        // Writes only the saved value; the in-memory count stays until the next initSavedValue.
        PlayerPrefs.SetInt(Ultility.SAVE_PLAYTIMES, -1);
    }

    public int getCurrentCredits()
    { return playerCredits; }
    public int getBestCredits()
    { return playerBestCredits; }

    public void addCredits(int amount)
    {
        // Changes memory only; call savePlayerCredits to persist.
        playerCredits += amount;
    }

    public void setCurrentCredit(int credit)
    {
        playerCredits = credit;
    }

    public void savePlayerCredits()
    {
        PlayerPrefs.SetInt(Ultility.SAVE_CREDITS, playerCredits);
    }

    public void setBestCredits(int best)
    {
        playerBestCredits = best;
        PlayerPrefs.SetInt(Ultility.SAVE_BEST_CREDITS, best);
    }

    public void saveLanguage(string lang)
    {
        PlayerPrefs.SetString(Ultility.SAVE_LANG, lang);
    }

    public string getSavedLanguage()
    {
        return PlayerPrefs.GetString(Ultility.SAVE_LANG);
    }

    public void setPlayTimes()
    {
        playTimes++;
        PlayerPrefs.SetInt(Ultility.SAVE_PLAYTIMES, playTimes);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
