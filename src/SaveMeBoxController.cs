/*
 * Out-of-credits box that offers a rewarded video. Watching calls AdmobController.showRewardAds.
 * Both buttons close the box after 0.05 seconds, and neither one plays the click sound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SaveMeBoxController : MonoBehaviour
{
    [SerializeField] private Button watchVideoButton;
    [SerializeField] private Button cancelButton;
    [SerializeField] private Text title;
    [SerializeField] private Text content;

    // Use this for initialization
    void Start()
    {
        watchVideoButton.onClick.AddListener(onWatchVideo);
        cancelButton.onClick.AddListener(onCancelBox);
        watchVideoButton.GetComponentInChildren<Text>().text = LocalizeManager.instance.getLocalizedValue("watch_button");
        title.text = LocalizeManager.instance.getLocalizedValue("out_of_credits");
        content.text = LocalizeManager.instance.getLocalizedValue("save_me_info");
    }

    private void onWatchVideo()
    {
        // The box closes whether or not the ad shows; this class grants no credits itself.
        AdmobController.instance.showRewardAds();
        Destroy(gameObject, 0.05f);
    }

    private void onCancelBox()
    {
        Destroy(gameObject, 0.05f);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
