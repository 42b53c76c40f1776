/*
 * Keeps one persistent ad controller across scene loads and routes banner, interstitial and
 * rewarded-video requests to the Google Mobile Ads and Unity Ads managers. A preloader is shown
 * when a full-screen ad is requested and hidden when its callback reports an event.
 * AudioListener.pause is set while an ad is open and cleared when it closes or ends.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
public class AdmobAdController : MonoBehaviour
{
	public GameObject preloader;
	static AdmobAdController sharedManager;
	public static AdmobAdController SharedManager
	{
		get
		{
			return sharedManager;
		}
		set
		{
			sharedManager = value;
		}
	}
	/// <summary>
	/// The first instance claims the static slot and survives scene loads, and later copies destroy
	/// themselves. Destroy takes effect at frame end, so a copy still hides its preloader below.
	/// </summary>
	private void Awake()
	{
		if (sharedManager == null)
		{
			sharedManager = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			if (sharedManager != this)
			{
				Destroy(gameObject);
			}
		}
		if (preloader != null)
		{
			preloader.SetActive(false);
		}
	}
	void Start()
	{
		// A reward-based video is requested at startup, before any show call.
		GoogleMobileAdsManager.Instance.RequestRewardBasedVideoAd();
	}
	public void ShowBanner()
	{
		GoogleMobileAdsManager.Instance.ShowBanner();
	}
	public void HideBanner()
	{
		GoogleMobileAdsManager.Instance.HideBanner();
	}
	public void DestroyBanner()
	{
		GoogleMobileAdsManager.Instance.DestroyBanner();
	}
	public void ShowInterstitial(Action<InterstitialEvent> Callback)
	{
		if (preloader != null)
		{
			preloader.SetActive(true);
		}
		// Every event hides the preloader, OPENED included, and reaches Callback before the audio
		// pause state changes.
		GoogleMobileAdsManager.Instance.ShowInterstitial(delegate (InterstitialEvent e)
		{
			Debug.Log("Interstitial Event: " + e);
			if (preloader != null)
			{
				preloader.SetActive(false);
			}
			if (Callback != null)
			{
				Callback(e);
			}
			if (e == InterstitialEvent.OPENED)
			{
                AudioListener.pause = true;
			}
			if (e == InterstitialEvent.CLOSED)
			{
                AudioListener.pause = false;
			}
		});
	}
	public void ShowRewardedVideo(Action OnWatched)
	{
		if (preloader != null)
		{
			preloader.SetActive(true);
		}
		UnityAdsManager.Instance.ShowRewardedVideo(delegate (RewardResult videoEvent)
		{
			// The preloader is hidden and audio resumes once the video has ended: Finished, Skipped,
			// Failed or None. Opened leaves it showing.
			if (videoEvent == RewardResult.Finished || videoEvent == RewardResult.Skipped || videoEvent == RewardResult.Failed || videoEvent == RewardResult.None)
			{
				if (preloader != null)
				{
					preloader.SetActive(false);
				}
				AudioListener.pause = false;
			}
			if (videoEvent == RewardResult.Finished && OnWatched != null)
			{
				OnWatched();
			}
			if (videoEvent == RewardResult.Skipped)
			{
				// A skipped video starts another rewarded ad request right away, and OnWatched is
				// not called.
				UnityAdsManager.Instance.ShowRewardedAd();
                AudioListener.pause = false;
			}
			if (videoEvent == RewardResult.Opened)
			{
                AudioListener.pause = true;

			}
		});
	}
}
