/*
 * Persistent singleton that plays short effect clips by integer id, using PlayOneShot on a
 * non-looping AudioSource. playSound's switch maps ids 0 to 12 each to one serialized clip, and
 * unknown ids play nothing. The volume, read from SAVE_VOLUME with a default of 1, works only as
 * on/off.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {
    /// <summary>
    /// Sound ids used by playSound's switch. Adding a sound needs a new constant, a clip field and
    /// a case.
    /// </summary>
    public const int BUTTON1_SOUND = 0;
    public const int BUTTON2_SOUND = 1;
    public const int STEP_SOUND = 2;
    public const int DOF_SOUND = 3;
    public const int RE_SOUND = 4;
    public const int MI_SOUND = 5;
    public const int FA_SOUND = 6;
    public const int SOL_SOUND = 7;
    public const int LA_SOUND = 8;
    public const int SI_SOUND = 9;
    public const int DOO_SOUND = 10;
    public const int DOREMI_SOUND = 11;
    public const int ERROR_SOUND = 12;

    /// <summary>
    /// Set by the first instance to run Awake; later duplicates destroy themselves.
    /// </summary>
    public static SoundController instance;
	[SerializeField] private AudioClip button1;
	[SerializeField] private AudioClip button2;
    [SerializeField] private AudioClip step;
    [SerializeField] private AudioClip dof;
    [SerializeField] private AudioClip re;
    [SerializeField] private AudioClip mi;
    [SerializeField] private AudioClip fa;
    [SerializeField] private AudioClip sol;
    [SerializeField] private AudioClip la;
    [SerializeField] private AudioClip si;
    [SerializeField] private AudioClip doo;
    [SerializeField] private AudioClip doremi;
    [SerializeField] private AudioClip error;

    AudioSource audio;
    int volume;

    void Awake()
    {
        makeSingleton();
        audio = GetComponent<AudioSource>();
        // Effects are one-shots and do not repeat.
        audio.loop = false;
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

    // Update is called once per frame
    void Update () {
		
	}

	/// <summary>
	/// Any value is accepted and saved; only 0 mutes, since playSound checks only for zero.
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

	public void playSound(int whichSound)
	{

		// Example: volume 0 returns here, while 1 or even 5 plays at the source's normal level.
		if (volume == 0)
		{
			return;
		}

		switch (whichSound) {
		case BUTTON1_SOUND:
			audio.PlayOneShot (button1);
			break;
		case BUTTON2_SOUND:
			audio.PlayOneShot (button2);
			break;
		case STEP_SOUND:
			audio.PlayOneShot (step);
			break;
        case DOF_SOUND:
            audio.PlayOneShot(dof);
            break;
        case RE_SOUND:
            audio.PlayOneShot(re);
            break;
        case MI_SOUND:
            audio.PlayOneShot(mi);
            break;
        case FA_SOUND:
            audio.PlayOneShot(fa);
            break;
        case SOL_SOUND:
            audio.PlayOneShot(sol);
            break;
        case LA_SOUND:
            audio.PlayOneShot(la);
            break;
        case SI_SOUND:
            audio.PlayOneShot(si);
            break;
        case DOO_SOUND:
            audio.PlayOneShot(doo);
            break;
        case DOREMI_SOUND:
            audio.PlayOneShot(doremi);
            break;
        case ERROR_SOUND:
            audio.PlayOneShot(error);
            break;
        // Ids outside 0 to 12 are ignored without any error.
        default:
			break;
		}
	}
}
