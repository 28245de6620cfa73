// Stand-in for Google's mobile ad SDK, an ad service that is not rebuilt here: only what the game
// calls. A request fills at once unless ADS_NO_FILL=1, which makes it fail as with no network;
// Show raises at once what a finished ad raises.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs { }

    public class Reward : EventArgs { }

    public abstract class FullScreenAd
    {
        bool loaded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public void LoadAd(AdRequest request)
        {
            loaded = Environment.GetEnvironmentVariable("ADS_NO_FILL") != "1";
            if (!loaded)
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            finish();
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void finish() { }
    }

    public class InterstitialAd : FullScreenAd
    {
        public InterstitialAd(string adUnitId) { }
    }

    public class RewardedAd : FullScreenAd
    {
        public event EventHandler<Reward> OnUserEarnedReward;

        public RewardedAd(string adUnitId) { }

        protected override void finish() => OnUserEarnedReward?.Invoke(this, new Reward());
    }
}
