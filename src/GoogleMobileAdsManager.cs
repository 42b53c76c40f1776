/*
 * Wraps the Google Mobile Ads banner, interstitial and rewarded video in one object that persists
 * across scenes. Awake keeps the first instance and destroys later copies. Ads are requested only
 * when needed. An interstitial or rewarded video asked for by a Show call is shown from its loaded
 * handler through a show-when-loaded flag. Each of these two ad types keeps one caller callback,
 * which the next Show call replaces and which receives status events. Requests use the Android ad
 * unit IDs.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

public class GoogleMobileAdsManager : MonoBehaviour
{
    [Tooltip("The number of times reloading an ad will be attempted if it fails to load")]
    public int loadAttempts;

    private int currentLoadAttempts;

    public string IOSBannerAdUnitID = string.Empty;

    public string IOSInterstitialAdUnitID = string.Empty;

    public string IOSRewardedVideoAdUnitID = string.Empty;

    public string AndroidBannerAdUnitID = string.Empty;

    public string AndroidInterstitialAdUnitID = string.Empty;

    public string AndroidRewardedVideoAdUnitID = string.Empty;

    private BannerView bannerView;

    private InterstitialAd interstitial;

    private RewardBasedVideoAd rewardBasedVideo;

    private bool rewardBasedEventHandlersSet;

    private bool showRewardedVideoWhenLoaded;

    private bool showInterstitialWhenLoaded;

    private Action<InterstitialEvent> interstitialCallback;

    private Action<RewardedVideoEvent> rewardedVideoCallback;

    public static GoogleMobileAdsManager Instance;

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            UnityEngine.Object.Destroy(base.gameObject);
            return;
        }

        Instance = this;
        UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
    }

    /// <summary>
    /// Loading is asynchronous. OnBannerAdLoaded shows the banner again if it is still wanted when
    /// the ad arrives.
    /// </summary>
    public void RequestBanner()
    {
        string adUnitId = AndroidBannerAdUnitID;
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
        bannerView.OnAdFailedToLoad += OnBannerAdFailedToLoad;
        bannerView.OnAdLoaded += OnBannerAdLoaded;
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }

    /// <summary>
    /// The first call creates the banner and later calls reuse it, since HideBanner only hides it
    /// and only DestroyBanner clears the field.
    /// </summary>
    public void ShowBanner()
    {
        if (bannerView != null)
        {
            bannerView.Show();
            return;
        }

        RequestBanner();
        bannerView.Show();
    }

    public void HideBanner()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    public void DestroyBanner()
    {
        if (bannerView != null)
        {
            bannerView.Destroy();
            bannerView = null;
        }
    }

    private void OnBannerAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
    }

    /// <summary>
    /// Shows the newly loaded banner only while MenuPanelTransitions still flags it as wanted, so a
    /// banner hidden before its ad loaded stays hidden.
    /// </summary>
    private void OnBannerAdLoaded(object sender, EventArgs e)
    {
        if (MenuPanelTransitions.isShowingBanner)
        {
            bannerView.Show();
        }
    }

    public void RequestInterstitial()
    {
        string adUnitId = AndroidInterstitialAdUnitID;
        interstitial = new InterstitialAd(adUnitId);
        interstitial.OnAdOpening += HandleInterstitialAdOpened;
        interstitial.OnAdLoaded += HandleInterstitialAdLoaded;
        interstitial.OnAdFailedToLoad += HandleInterstitialAdFailedToLoad;
        interstitial.OnAdClosed += HandleInterstitialClosed;
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }

    private void HandleInterstitialAdOpened(object sender, EventArgs e)
    {
        if (interstitialCallback != null)
        {
            interstitialCallback(InterstitialEvent.OPENED);
        }
    }

    /// <summary>
    /// Shows the ad only if a Show call was waiting. The flag is cleared either way, so a load that
    /// nobody asked to show is not shown, and then the caller hears LOADED.
    /// </summary>
    private void HandleInterstitialAdLoaded(object sender, EventArgs e)
    {
        if (showInterstitialWhenLoaded && interstitial.IsLoaded())
        {
            interstitial.Show();
        }

        showInterstitialWhenLoaded = false;
        if (interstitialCallback != null)
        {
            interstitialCallback(InterstitialEvent.LOADED);
        }
    }

    private void HandleInterstitialAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        showInterstitialWhenLoaded = false;
        if (interstitialCallback != null)
        {
            interstitialCallback(InterstitialEvent.FAILED);
        }
    }

    /// <summary>
    /// The closed ad object is destroyed here before the caller hears CLOSED.
    /// </summary>
    private void HandleInterstitialClosed(object sender, EventArgs e)
    {
        interstitial.Destroy();
        if (interstitialCallback != null)
        {
            interstitialCallback(InterstitialEvent.CLOSED);
        }
    }

    /// <summary>
    /// OnComplete becomes the only interstitial callback, replacing any earlier one.
    /// </summary>
    public void ShowInterstitial(Action<InterstitialEvent> OnComplete)
    {
        interstitialCallback = OnComplete;
        // An interstitial already loaded is shown at once; otherwise one is loaded and shown when
        // it arrives.
        if (interstitial == null || !interstitial.IsLoaded())
        {
            showInterstitialWhenLoaded = true;
            RequestInterstitial();
        }
        else
        {
            interstitial.Show();
        }
    }

    public void RequestRewardBasedVideoAd()
    {
        string adUnitId = AndroidRewardedVideoAdUnitID;
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        // RewardBasedVideoAd.Instance is one shared object, so handlers are attached only on the
        // first request. Without this flag each retry would add another set, and every callback
        // would fire several times.
        if (!rewardBasedEventHandlersSet)
        {
            rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
            rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
            rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
            rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
            rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
            rewardBasedEventHandlersSet = true;
        }

        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, adUnitId);
    }

    private void HandleRewardBasedVideoLoaded(object sender, EventArgs e)
    {
        if (showRewardedVideoWhenLoaded && rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }

        showRewardedVideoWhenLoaded = false;
    }

    /// <summary>
    /// Retries until the failures reach loadAttempts. With loadAttempts 3, the first two failures
    /// reload and the third reports FAILED; with 0 or 1, the first failure reports. The show flag
    /// stays set across retries.
    /// </summary>
    private void HandleRewardBasedVideoFailedToLoad(object sender, EventArgs e)
    {
        currentLoadAttempts++;
        if (currentLoadAttempts < loadAttempts)
        {
            RequestRewardBasedVideoAd();
        }
        else if (rewardedVideoCallback != null)
        {
            rewardedVideoCallback(RewardedVideoEvent.FAILED);
        }
    }

    private void HandleRewardBasedVideoOpened(object sender, EventArgs e)
    {
        if (rewardedVideoCallback != null)
        {
            rewardedVideoCallback(RewardedVideoEvent.OPENED);
        }
    }

    private void HandleRewardBasedVideoStarted(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Both the rewarded and closed handlers drop the field, so the next ShowRewardedVideo skips
    /// its loaded check and requests a new video.
    /// </summary>
    private void HandleRewardBasedVideoRewarded(object sender, Reward e)
    {
        rewardBasedVideo = null;
        if (rewardedVideoCallback != null)
        {
            rewardedVideoCallback(RewardedVideoEvent.REWARDED);
        }
    }

    private void HandleRewardBasedVideoClosed(object sender, EventArgs e)
    {
        rewardBasedVideo = null;
        if (rewardedVideoCallback != null)
        {
            rewardedVideoCallback(RewardedVideoEvent.CLOSED);
        }
    }

    private void HandleRewardBasedVideoLeftApplication(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Resets the retry count for this attempt and replaces the callback. A loaded video plays at
    /// once; otherwise one is requested and played from HandleRewardBasedVideoLoaded.
    /// </summary>
    public void ShowRewardedVideo(Action<RewardedVideoEvent> OnStatusChanged)
    {
        rewardedVideoCallback = OnStatusChanged;
        currentLoadAttempts = 0;
        if (rewardBasedVideo != null && rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
            showRewardedVideoWhenLoaded = false;
            return;
        }

        showRewardedVideoWhenLoaded = true;
        RequestRewardBasedVideoAd();
    }

    /// <summary>
    /// True while a requested video is still waiting to load and play.
    /// </summary>
    public bool IsTryingToShowRewardedVideo()
    {
        return showRewardedVideoWhenLoaded;
    }
}
