/// <summary>
/// What an interstitial reports to AdmobAdController's callers.
/// </summary>
public enum InterstitialEvent
{
    LOADED,
    FAILED,
    OPENED,
    CLOSED
}

/// <summary>
/// What a Google rewarded video reports to GoogleMobileAdsManager's caller.
/// </summary>
public enum RewardedVideoEvent
{
    FAILED,
    OPENED,
    REWARDED,
    CLOSED
}

/// <summary>
/// What a Unity Ads rewarded video reports through UnityAdsManager.
/// </summary>
public enum RewardResult
{
    None,
    Opened,
    Skipped,
    Failed,
    Finished
}
