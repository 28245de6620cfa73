/*
 * Shows a rate-the-game prompt. On start it wires both buttons and fills the button labels, title
 * and body from localized strings. Either button plays a click sound and then destroys the box.
 * The rate button also calls the rating routine and disablePlayTime first.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;


public class RateBoxController : MonoBehaviour {

    [SerializeField]
    private Button rateButton,laterButton;
    [SerializeField]
    private Text rateTitle, rateContent;

	// Use this for initialization
	void Start () {
        rateButton.onClick.AddListener(onRateGame);
        laterButton.onClick.AddListener(onLater);
        // Each label is the first Text found in that button's children, so each button needs a
        // child Text.
        rateButton.GetComponentInChildren<Text>().text = LocalizeManager.instance.getLocalizedValue("rate_button");
        laterButton.GetComponentInChildren<Text>().text = LocalizeManager.instance.getLocalizedValue("later_button");
        rateTitle.text = LocalizeManager.instance.getLocalizedValue("ratebox_title");
        rateContent.text = LocalizeManager.instance.getLocalizedValue("ratebox_content");
    }
	
    private void onRateGame()
    {
        SoundController.instance.playSound(SoundController.BUTTON1_SOUND);
        Ultility.rateGame();
        ValueController.instance.disablePlayTime();
        Destroy(gameObject, 0.05f);
    }

    private void onLater()
    {
        SoundController.instance.playSound(SoundController.BUTTON1_SOUND);
        Destroy(gameObject, 0.05f);
    }

    // Update is called once per frame
    void Update () {
		
	}
}
