/*
 * Runs the main menu. Awake wires the buttons, sets the localized labels, shows the best score,
 * may open a rating box, and restores the free-coin timer from PlayerPrefs. After that, Update
 * refreshes the credit label every frame and counts down to the next bonus. When the countdown
 * ends, it hides the countdown text and puts a clickable coin button in its place. Pop-up boxes
 * are prefabs loaded from Resources under the canvas, and any open object tagged with
 * Ultility.TAG_BOX blocks a new one. Awake, Update and onCoinButton share isBonusCoinNow,
 * nextBonusTime and coinButtonInstance.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour {

    [SerializeField] private Button playButton;
    [SerializeField] private Button gamesButton;
    /// <summary>
    /// Prefab template for the bonus button; each clone made from it is kept in coinButtonInstance.
    /// </summary>
    [SerializeField] private Button coinButton;
    [SerializeField] private Button settingButton;
    [SerializeField] private Button guideButton;
    [SerializeField] private Button policyButton;
    private Button coinButtonInstance;
    [SerializeField] private Text bestScoreText;
    [SerializeField] private Text currentCreditText;
    [SerializeField] private Transform canvas;
    [SerializeField] private Text freeCoinText;

    /// <summary>
    /// Time left until the bonus; Update recomputes it every frame while the bonus is not yet
    /// ready.
    /// </summary>
    private TimeSpan bonusAmountTime;
    private DateTime nextBonusTime;
    /// <summary>
    /// True while the bonus can be collected; it stops the countdown in Update and gates the reward
    /// in onCoinButton.
    /// </summary>
    private bool isBonusCoinNow;

    // Use this for initialization
    void Awake () {
        settingButton.onClick.AddListener(showSetting);
        guideButton.onClick.AddListener(showGuide);
        playButton.GetComponentInChildren<Text>().text = LocalizeManager.instance.getLocalizedValue("play_button");
        gamesButton.GetComponentInChildren<Text>().text = LocalizeManager.instance.getLocalizedValue("game_button");
        playButton.onClick.AddListener(onPlayButton);
        gamesButton.onClick.AddListener(onOtherGameButton);
        policyButton.onClick.AddListener(onClickPolicy);

        bestScoreText.text = "BEST:" + ValueController.instance.getBestCredits();

        // The rating box is considered when the play count is a multiple of 4 and not -1. For
        // example, 8 qualifies, 6 does not, and 0 also passes the modulo test.
        if (ValueController.instance.getPlayTime() % 4 == 0 && ValueController.instance.getPlayTime() != -1)
        {
            if(GameObject.FindGameObjectWithTag(Ultility.TAG_BOX) == null)
                Instantiate(Resources.Load("Ratebox", typeof(GameObject)), canvas);

            ValueController.instance.setPlayTimes();
        }

        // When nothing was saved, the defaults rebuild a time close to now, so the check below
        // will usually make the bonus ready at once.
        nextBonusTime = Ultility.getSaveNextBonusTime();
        bonusAmountTime = nextBonusTime - DateTime.UtcNow;
        isBonusCoinNow = false;

        if (nextBonusTime <= DateTime.UtcNow)
        {
            Debug.Log("Create!");
            isBonusCoinNow = true;
            freeCoinText.gameObject.SetActive(false);
            createNewBonusButton();
        }
    }

    private void onClickPolicy()
    {
        if (GameObject.FindGameObjectWithTag(Ultility.TAG_BOX) == null)
            Instantiate(Resources.Load("privacy", typeof(GameObject)), canvas);
    }

    private void showSetting()
    {
        SoundController.instance.playSound(SoundController.BUTTON1_SOUND);
        if (GameObject.FindGameObjectWithTag(Ultility.TAG_BOX) == null)
            Instantiate(Resources.Load("SettingBox", typeof(GameObject)), canvas);
    }

    private void showGuide()
    {
        SoundController.instance.playSound(SoundController.BUTTON1_SOUND);
        if (GameObject.FindGameObjectWithTag(Ultility.TAG_BOX) == null)
            Instantiate(Resources.Load("GuideBox", typeof(GameObject)), canvas);
    }

    private void createNewBonusButton()
    {
        // The clone is placed at the countdown text's position, so it takes that spot while the
        // text is hidden.
        coinButtonInstance = Instantiate(coinButton, freeCoinText.transform.position, Quaternion.identity, canvas.transform);
        coinButtonInstance.onClick.AddListener(onCoinButton);
    }

    private void onPlayButton()
    {
        SoundController.instance.playSound(SoundController.BUTTON1_SOUND);
        // Zero or negative credits send the player to showSaveMeBox instead of the game.
        if (ValueController.instance.getCurrentCredits() > 0)
        {
            // The Gameplay scene is loaded here only when no interstitial is ready; otherwise
            // showInterstitial is called with ADSTATE_GOGAME.
            if (AdmobController.instance.isAdLoaded())
            {
                AdmobController.instance.showInterstitial(AdmobController.ADSTATE_GOGAME);
            }
            else
            {
                SceneManager.LoadSceneAsync("Gameplay", LoadSceneMode.Single);
            }
        }
        else
        {
            showSaveMeBox();
        }
    }
    private void onOtherGameButton()
    {
        SoundController.instance.playSound(SoundController.BUTTON1_SOUND);
        Ultility.goRaltenor();
    }

    private void showSaveMeBox()
    {
        if (GameObject.FindGameObjectWithTag(Ultility.TAG_BOX) == null)
        {
            // A loaded rewarded ad opens SaveMeBox, which offers a video; otherwise TipBox opens,
            // which only informs.
            if (AdmobController.instance.isRewardAdsLoaded())
            {
                Instantiate(Resources.Load("SaveMeBox", typeof(GameObject)), canvas);
            }
            else
            {
                Instantiate(Resources.Load("TipBox", typeof(GameObject)), canvas);
            }
        }
    }

    /// <summary>
    /// Only the first click after the timer ends grants anything, because isBonusCoinNow is cleared
    /// here. It adds 100 credits, saves them, and sets the Animator's IsSelect flag. The next bonus
    /// is set BONUS_NEXT_TIME minutes from now, and Ultility.saveNextBonusTime stores its own
    /// now-plus-interval for the next launch.
    /// </summary>
    public void onCoinButton()
    {
        SoundController.instance.playSound(SoundController.BUTTON1_SOUND);
        if (isBonusCoinNow)
        {
            ValueController.instance.addCredits(100);
            ValueController.instance.savePlayerCredits();
            coinButtonInstance.GetComponent<Animator>().SetBool("IsSelect", true);

            isBonusCoinNow = false;
            freeCoinText.gameObject.SetActive(true);
            nextBonusTime = DateTime.UtcNow.AddMinutes(Ultility.BONUS_NEXT_TIME);
            Ultility.saveNextBonusTime();
        }
    }

    /// <summary>
    /// Runs every frame, refreshing the credit label and the countdown, and sees the back key.
    /// </summary>
    private void Update()
    {
        currentCreditText.text = string.Empty + ValueController.instance.getCurrentCredits();
        if (!isBonusCoinNow)
        {
            // Example: with 1 hour, 2 minutes and 5 seconds left, the label shows the "bonuson"
            // text followed by 1'2'5. Hours stays small because the stored time is never more than
            // 180 minutes ahead.
            bonusAmountTime = nextBonusTime - DateTime.UtcNow;
            if (bonusAmountTime.TotalSeconds > 0)
            {
                freeCoinText.text = LocalizeManager.instance.getLocalizedValue("bonuson") + bonusAmountTime.Hours + "'" +
                    bonusAmountTime.Minutes + "'" + bonusAmountTime.Seconds;
            }
            else
            {
                isBonusCoinNow = true;
                freeCoinText.gameObject.SetActive(false);
                // A new clone is made only when there is no clone or the last one has been
                // deactivated; an active clone is left as it is.
                if(coinButtonInstance==null || !coinButtonInstance.gameObject.activeSelf)
                {
                    coinButtonInstance = Instantiate(coinButton, freeCoinText.transform.position, Quaternion.identity, canvas.transform);
                    coinButtonInstance.onClick.AddListener(onCoinButton);
                }
            }
        }
        // The quit box opens only when no other tagged box is already open.
        if (Input.GetKeyDown(KeyCode.Escape) && GameObject.FindGameObjectWithTag(Ultility.TAG_BOX) == null)
        {
            Instantiate(Resources.Load("Quitbox", typeof(GameObject)), canvas);
        }
    }
}
