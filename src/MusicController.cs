/*
 * Persistent singleton that plays win, loss and luck clips as one-shots on its AudioSource,
 * stopping the source first if it is playing. Its volume works as an on/off switch and is stored
 * under the same PlayerPrefs key, SAVE_VOLUME, that SoundController uses. SettingBoxController
 * keeps the two in step.
 */
using UnityEngine;

public class MusicController : MonoBehaviour
{
    public static MusicController instance;
    private AudioSource music;
    [SerializeField] private AudioClip win1;
    [SerializeField] private AudioClip win2;
    [SerializeField] private AudioClip win3;
    [SerializeField] private AudioClip loose;
    [SerializeField] private AudioClip luck;
    public int volume;

    void Awake()
    {
        // On a duplicate, Destroy is deferred to the end of the frame, so the rest of Awake still
        // runs on it.
        makeSingleton();
        music = GetComponent<AudioSource>();
        music.loop = true;
        // The default of 1 means sound is on when nothing has been saved.
        volume = PlayerPrefs.GetInt(Ultility.SAVE_VOLUME, 1);
    }

    void makeSingleton()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    public void playLuckMusic()
    {
        // A volume of 0 blocks new clips; any other value plays them.
        if (volume == 0)
        {
            return;
        }
        if (music.isPlaying)
        {
            music.Stop();
        }
        music.PlayOneShot(luck);
    }

    public void playLoseMusic()
    {
        if (volume == 0)
        {
            return;
        }
        if (music.isPlaying)
        {
            music.Stop();
        }
        music.PlayOneShot(loose);
    }

    public void playWinMusic(int type)
    {
        if (volume == 0)
        {
            return;
        }
        if (music.isPlaying)
        {
            music.Stop();
        }
        // Type 1 plays win1 and type 2 plays win2; every other value, including 0 or 3, plays
        // win3.
        if (type == 1)
        {
            music.PlayOneShot(win1);
        }
        else if (type == 2)
        {
            music.PlayOneShot(win2);
        }
        else
        {
            music.PlayOneShot(win3);
        }
    }

    public void stopMusic()
    {
        if (music.isPlaying)
        {
            music.Stop();
        }
    }

    /// <summary>
    /// Stores the value without stopping a clip that is already playing; only later calls check it.
    /// </summary>
    public void setVolume(int vol)
    {
        volume = vol;
        PlayerPrefs.SetInt(Ultility.SAVE_VOLUME, vol);
    }

    public int getVolume()
    {
        return volume;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
