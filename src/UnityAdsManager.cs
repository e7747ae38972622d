/*
 * Provides rewarded video through Unity Ads behind AdProviderInterface; banner and interstitial
 * calls report nothing available and do nothing. CustomStart initializes the ads SDK with the
 * configured game ID when the platform supports it.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsManager : PersistentLocalSingleton<UnityAdsManager>, AdProviderInterface
{
	protected override void CustomStart()
	{
		Debug.Log("UNITY ADS CUSTOM: start");
		
		if (Advertisement.isSupported)
		{
			// The second argument turns test mode off.
			Advertisement.Initialize(LocalDataManager.Instance.localData.getUnityAdsId, false);
			Debug.Log("UNITY ADS CUSTOM: try initialized " + Application.platform + "  / " + LocalDataManager.Instance.localData.getUnityAdsId);
		}
		else
		{
			Debug.Log("UNITY ADS CUSTOM: Platform not supported!");
		}
	}

	public bool hasBanner () { return false; }
	public void showBanner (string bannerAlignment, Action onClickAction) { }
	public void hideBanner () { }
	public bool hasInterstitial () { return false; }
	public void showInterstitial (Action onClickAction) { }

	//Unity Ads: Video

	public bool hasVideo ()
	{
		return Advertisement.IsReady();
	}

	/// <summary>
	/// Plays the default placement only when an ad is ready; otherwise nothing shows and
	/// onRewardAction never runs. The reward runs only on Finished, and music restarts after every
	/// known result.
	/// </summary>
	public void showVideo (Action onRewardAction)
	{
		ShowOptions options = new ShowOptions();
		options.resultCallback = result => {
			Debug.Log("Unity Ads : " + result);
			switch (result)
			{
				case ShowResult.Finished:
					if (onRewardAction != null)
					{
						onRewardAction();
					}
					break;
				case ShowResult.Skipped:
					break;
				case ShowResult.Failed:
					break;
				default:
					throw new ArgumentOutOfRangeException("result");
			}
			SoundManager.Instance.restartMusic();
		};

		if (Advertisement.IsReady())
		{
			Advertisement.Show(null, options);
		}
	}
}
