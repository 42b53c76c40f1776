using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows Unity Ads rewarded videos and reports how each one ended.
/// </summary>
public class UnityAdsManager : MonoBehaviour
{
    public static UnityAdsManager Instance;

    public string gameId;

    public string rewardedPlacement = "rewardedVideo";

    private void Awake()
    {
        Instance = this;
        Advertisement.Initialize(gameId, false);
    }

    public void ShowRewardedVideo(Action<RewardResult> OnResult)
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = delegate (ShowResult result)
        {
            if (result == ShowResult.Finished)
            {
                OnResult(RewardResult.Finished);
            }
            else if (result == ShowResult.Skipped)
            {
                OnResult(RewardResult.Skipped);
            }
            else
            {
                OnResult(RewardResult.Failed);
            }
        };
        Advertisement.Show(rewardedPlacement, options);
    }

    /// <summary>
    /// Shows the rewarded placement again, with no one waiting for its result.
    /// </summary>
    public void ShowRewardedAd()
    {
        Advertisement.Show(rewardedPlacement, null);
    }
}
