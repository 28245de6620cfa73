using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Persistent ad player: keeps an interstitial and a rewarded video requested, does what the state
/// asks when an interstitial closes, and pays the credits a watched video earns.
/// </summary>
public class AdmobController : MonoBehaviour
{
    public const int ADSTATE_GOGAME = 0;
    public const int ADSTATE_BACKMENU = 1;
    public const int ADSTATE_OTHER = 2;
    // Google's published test ad units.
    private const string INTERSTITIAL_ID = "ca-app-pub-3940256099942544/1033173712";
    private const string REWARDED_ID = "ca-app-pub-3940256099942544/5224354917";
    // As many as the menu's free coins.
    private const int REWARD_CREDITS = 100;

    public static AdmobController instance;
    private InterstitialAd interstitial;
    private RewardedAd rewardedAd;
    private int adState;

    void Awake()
    {
        makeSingleton();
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

    void Start()
    {
        requestInterstitial();
        requestRewardedAd();
    }

    /// <summary>
    /// An interstitial shows once, so each request makes a new one.
    /// </summary>
    private void requestInterstitial()
    {
        interstitial = new InterstitialAd(INTERSTITIAL_ID);
        interstitial.OnAdClosed += onInterstitialClosed;
        interstitial.OnAdFailedToLoad += onAdFailedToLoad;
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    private void requestRewardedAd()
    {
        rewardedAd = new RewardedAd(REWARDED_ID);
        rewardedAd.OnUserEarnedReward += onUserEarnedReward;
        rewardedAd.OnAdClosed += onRewardedAdClosed;
        rewardedAd.OnAdFailedToLoad += onAdFailedToLoad;
        rewardedAd.LoadAd(new AdRequest.Builder().Build());
    }

    public bool isAdLoaded()
    {
        return interstitial.IsLoaded();
    }

    public bool isRewardAdsLoaded()
    {
        return rewardedAd.IsLoaded();
    }

    /// <summary>
    /// Does nothing when no interstitial is loaded; the state is acted on when it closes.
    /// </summary>
    public void showInterstitial(int state)
    {
        if (isAdLoaded())
        {
            adState = state;
            interstitial.Show();
        }
    }

    public void showRewardAds()
    {
        if (isRewardAdsLoaded())
        {
            rewardedAd.Show();
        }
    }

    private void onInterstitialClosed(object sender, EventArgs args)
    {
        if (adState == ADSTATE_GOGAME)
        {
            SceneManager.LoadSceneAsync("Gameplay", LoadSceneMode.Single);
        }
        else if (adState == ADSTATE_BACKMENU)
        {
            SceneManager.LoadSceneAsync("MenuScene", LoadSceneMode.Single);
        }
        requestInterstitial();
    }

    private void onUserEarnedReward(object sender, Reward args)
    {
        ValueController.instance.addCredits(REWARD_CREDITS);
        ValueController.instance.savePlayerCredits();
    }

    private void onRewardedAdClosed(object sender, EventArgs args)
    {
        requestRewardedAd();
    }

    private void onAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("Ad failed to load: " + args.Message);
    }
}
