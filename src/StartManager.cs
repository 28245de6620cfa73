/*
 * Picks a language file from the saved or system language, loads it and the saved values, then
 * waits a frame at a time until localization is ready before opening the menu scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartManager : MonoBehaviour
{

    // Use this for initialization
    IEnumerator Start()
    {
        string saveLang = PlayerPrefs.GetString(Ultility.SAVE_LANG, Application.systemLanguage.ToString());
        // Any language other than exactly "Vietnamese" gets the English file.
        string lang_file = saveLang.Equals("Vietnamese") ? Ultility.LANG_VIET : Ultility.LANG_ENG;

        LocalizeManager.instance.loadLocalizedText(lang_file);
        ValueController.instance.initSavedValue();

        while (!LocalizeManager.instance.getIsReady())
        {
            yield return null;
        }

        SceneManager.LoadScene("MenuScene");
    }
}
