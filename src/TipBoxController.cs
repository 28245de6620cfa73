/*
 * Out-of-credits notice shown when no rewarded ad is ready. Its one confirm button plays the click
 * sound and closes the box after 0.05 seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TipBoxController : MonoBehaviour
{
    [SerializeField] private Button confirmButton;
    [SerializeField] private Text title;
    [SerializeField] private Text content;

    private void Start()
    {
        confirmButton.onClick.AddListener(onConfirmBox);
        // The texts come from localization keys, so they follow the current language.
        confirmButton.GetComponentInChildren<Text>().text = LocalizeManager.instance.getLocalizedValue("confirm_button");
        title.text = LocalizeManager.instance.getLocalizedValue("out_of_credits");
        content.text = LocalizeManager.instance.getLocalizedValue("earn_bonus_menu");
    }

    private void onConfirmBox()
    {
        SoundController.instance.playSound(SoundController.BUTTON1_SOUND);
        Destroy(gameObject, 0.05f);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
