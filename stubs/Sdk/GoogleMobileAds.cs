// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): banner, interstitial and rewarded
// video. No ad network here: a load reports loaded at once, an interstitial shown opens and closes,
// a rewarded video shown opens, starts, rewards and closes, and a banner keeps shown or hidden.
// A test may make loads fail, and see what was shown, through StandIns.Ads.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder { public AdRequest Build() => new AdRequest(); }
    }

    public class AdSize { public static readonly AdSize Banner = new AdSize(); }
    public enum AdPosition { Top, Bottom }

    public class AdFailedToLoadEventArgs : EventArgs { public string Message; }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    internal static class Network
    {
        internal static int failingLoads;
        internal static readonly System.Collections.Generic.List<string> shown = new System.Collections.Generic.List<string>();
        /// <summary>
        /// The callback runs before LoadAd returns, unlike the Google Mobile Ads SDK, which loads
        /// over the network and raises OnAdLoaded or OnAdFailedToLoad later.
        /// </summary>
        internal static bool Load(object sender, EventHandler<EventArgs> loaded, EventHandler<AdFailedToLoadEventArgs> failed)
        {
            if (failingLoads > 0)
            {
                failingLoads--;
                failed?.Invoke(sender, new AdFailedToLoadEventArgs { Message = "No fill" });
                return false;
            }
            loaded?.Invoke(sender, EventArgs.Empty);
            return true;
        }
    }

    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public bool IsShown { get; private set; }
        public bool IsDestroyed { get; private set; }
        public BannerView(string adUnitId, AdSize size, AdPosition position) { }
        /// <summary>
        /// Loading never shows the banner in this stub, whereas in the SDK a loaded banner appears
        /// without a Show call.
        /// </summary>
        public void LoadAd(AdRequest request) => Network.Load(this, OnAdLoaded, OnAdFailedToLoad);
        public void Show() { IsShown = !IsDestroyed; if (IsShown) Network.shown.Add("banner"); }
        public void Hide() => IsShown = false;
        public void Destroy() { IsShown = false; IsDestroyed = true; }
    }

    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        bool loaded;
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) { loaded = true; loaded = Network.Load(this, OnAdLoaded, OnAdFailedToLoad) && loaded; }
        public bool IsLoaded() => loaded;
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Network.shown.Add("interstitial");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
        public void Destroy() => loaded = false;
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;
        bool loaded;
        public void LoadAd(AdRequest request, string adUnitId) { loaded = true; loaded = Network.Load(this, OnAdLoaded, OnAdFailedToLoad) && loaded; }
        public bool IsLoaded() => loaded;
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Network.shown.Add("rewarded");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            // The reward is always one of type "coins" here, while the SDK takes the reward from
            // the ad unit's settings.
            OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
