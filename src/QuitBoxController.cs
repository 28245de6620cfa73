/*
 * Confirmation box for leaving the current screen. In MenuScene, yes quits the application. In any
 * other scene, it goes back to MenuScene, through an interstitial when one is loaded. Start
 * localizes the labels and wires both buttons.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class QuitBoxController : MonoBehaviour
{
    [SerializeField] private Button yesButton;
    [SerializeField] private Button cancelButton;
    [SerializeField] private Text content;

    // Use this for initialization
    void Start()
    {
        yesButton.onClick.AddListener(onQuit);
        cancelButton.onClick.AddListener(onCancel);
        yesButton.GetComponentInChildren<Text>().text = LocalizeManager.instance.getLocalizedValue("yes_button");
        cancelButton.GetComponentInChildren<Text>().text = LocalizeManager.instance.getLocalizedValue("cancel_button");
        content.text = LocalizeManager.instance.getLocalizedValue("quit_title");
    }

    private void onQuit()
    {
        SoundController.instance.playSound(SoundController.BUTTON1_SOUND);
        // The box is shared by several scenes, so the active scene's name decides between quitting
        // and returning.
        string sceneName = SceneManager.GetActiveScene().name;
        if (sceneName == "MenuScene")
        {
            Application.Quit();
        }
        else
        {
            // Unused assets are released before the scene change begins.
            Resources.UnloadUnusedAssets();
            if (AdmobController.instance.isAdLoaded())
            {
                // MenuScene is loaded directly only when no interstitial is ready.
                AdmobController.instance.showInterstitial(AdmobController.ADSTATE_BACKMENU);
            }
            else
            {
                SceneManager.LoadSceneAsync("MenuScene", LoadSceneMode.Single);
            }
        }

    }

    private void onCancel()
    {
        SoundController.instance.playSound(SoundController.BUTTON1_SOUND);
        // Until the delayed destroy runs, the box still carries the tag that blocks other boxes.
        Destroy(gameObject, 0.05f);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
