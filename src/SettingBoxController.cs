/*
 * Settings box for language (English or Vietnamese) and sound. Picking a language reloads the
 * localized text, saves it under SAVE_LANG and reloads MenuScene, so the menu labels are read
 * again. The sound toggle switches both SoundController and MusicController between 0 and 1, and
 * each saves its value under SAVE_VOLUME.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingBoxController : MonoBehaviour
{
    [SerializeField] private Button cancelButton;
    [SerializeField] private Button englishButton;
    [SerializeField] private Button vietButton;
    [SerializeField] private Button soundButton;
    [SerializeField] private GameObject englishTick;
    [SerializeField] private GameObject vietTick;
    [SerializeField] private GameObject soundTick;
    [SerializeField] private Text title;
    [SerializeField] private Text soundTitle;

    private void Start()
    {
        // Any saved value other than "English", including an unknown one, shows the Vietnamese
        // tick.
        string currentLang = PlayerPrefs.GetString(Ultility.SAVE_LANG, "English");
        if (currentLang.Equals("English"))
        {
            englishTick.SetActive(true);
            vietTick.SetActive(false);
        }
        else
        {
            englishTick.SetActive(false);
            vietTick.SetActive(true);
        }
        // The tick shows only when the volume is exactly 1.
        soundTick.SetActive(SoundController.instance.getVolume() == 1);
        cancelButton.onClick.AddListener(onCancelButton);
        // Each delegate passes a fixed index: 0 for English and 1 for Vietnamese.
        englishButton.onClick.AddListener(delegate { onLanguageButton(0); });
        vietButton.onClick.AddListener(delegate { onLanguageButton(1); });
        soundButton.onClick.AddListener(onSoundButton);
        title.text = LocalizeManager.instance.getLocalizedValue("setting_title");
        soundTitle.text = LocalizeManager.instance.getLocalizedValue("sound_button");
    }

    private void onLanguageButton(int lang)
    {
        SoundController.instance.playSound(SoundController.BUTTON1_SOUND);
        // Index 0 selects English; any other index selects Vietnamese.
        if (lang == 0)
        {
            englishTick.SetActive(true);
            vietTick.SetActive(false);
			LocalizeManager.instance.loadLocalizedText(Ultility.LANG_ENG);
			PlayerPrefs.SetString(Ultility.SAVE_LANG, "English");
        }
        else
        {
            englishTick.SetActive(false);
            vietTick.SetActive(true);
			LocalizeManager.instance.loadLocalizedText(Ultility.LANG_VIET);
			PlayerPrefs.SetString(Ultility.SAVE_LANG, "Vietnamese");
        }
		// The synchronous reload discards this box with the old scene, and MenuController.Awake
		// runs again with the new strings.
		SceneManager.LoadScene ("MenuScene");
    }

    private void onCancelButton()
    {
        SoundController.instance.playSound(SoundController.BUTTON1_SOUND);
        Destroy(gameObject, 0.05f);
    }

    private void onSoundButton()
    {
        // The decision rests on SoundController's volume. Any value other than 1, not just 0,
        // turns both controllers on.
        int volume = SoundController.instance.getVolume();
        // The tick is flipped on its own, so it stays correct only while it matches the volume.
        soundTick.SetActive(!soundTick.activeSelf);
        if (volume == 1)
        {
            SoundController.instance.setVolume(0);
            MusicController.instance.setVolume(0);
        }
        else
        {
            SoundController.instance.setVolume(1);
            MusicController.instance.setVolume(1);
            // The click sound plays only after sound is turned on, because playSound returns early
            // at volume 0.
            SoundController.instance.playSound(SoundController.BUTTON1_SOUND);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
