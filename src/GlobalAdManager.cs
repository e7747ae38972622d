/*
 * Routes banner, interstitial and rewarded video requests to the first ad provider in
 * adProviderObjects whose AdProviderInterface component reports an ad of that kind as ready. Each
 * show method checks the providers and hands the show call to the chosen one. It sends an
 * AdStarted analytics event with the placement and provider, or an AdEmpty event when no provider
 * is ready. Interstitials also depend on the persistent isShowingAds flag. The indexed
 * interstitial overload counts calls per slot so an ad appears only every Nth time, with N read
 * from local data in CustomStart, which must run first because it creates the counters.
 */
using UnityEngine;
using System.Collections.Generic;

public class GlobalAdManager : PersistentLocalSingleton<GlobalAdManager>
{

	#region Manager Settings

	/// <summary>
	/// Order matters: the earliest provider with a ready ad wins. Every loop calls
	/// GetComponent&lt;AdProviderInterface&gt; on each entry, so each object is expected to carry
	/// that component.
	/// </summary>
	public GameObject[] adProviderObjects;

	#endregion

	#region Inner Settings

	/// <summary>
	/// Per-slot call counters, parallel to adIndexMax: slot 0 is paced by
	/// showInterstitialAfterContinue and slot 1 by showInterstitialAfterRestart.
	/// </summary>
	internal int[] adIndexNumber;
	/// <summary>
	/// Number of calls needed per slot before an interstitial is shown, copied once from the local
	/// data settings.
	/// </summary>
	internal int[] adIndexMax;

	public enum VideoAdsPlacement { unlockLevel, getCoin,continuePlay};
	#endregion

	#region Unity Methods

	protected override void CustomStart() {
		adIndexMax = new int[] { 
			LocalDataManager.Instance.localData.showInterstitialAfterContinue,
			LocalDataManager.Instance.localData.showInterstitialAfterRestart
		};
		adIndexNumber = new int[adIndexMax.Length];
		System.Array.Clear(adIndexNumber, 0, adIndexNumber.Length);
	}

	#endregion

	#region Banner

	public bool hasBanner() {
		//Check All Providers
		foreach(GameObject providerObject in adProviderObjects) {
			if(providerObject.GetComponent<AdProviderInterface>().hasBanner()) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Only the first ready provider shows a banner; the break keeps later providers from showing a
	/// second one. When none is ready, only AdEmpty_Banner is sent.
	/// </summary>
	public void showBanner(string bannerAlignment,string adPlacement) {
		if (hasBanner()) {
			//Check All Providers
			foreach(GameObject providerObject in adProviderObjects) {
				if(providerObject.GetComponent<AdProviderInterface>().hasBanner()) {
					AnalyticsManager.Instance.SendEventHit("AdStarted_Banner", new Dictionary<string, object>() {
						{"Placement", adPlacement},
						{"Alignment", bannerAlignment},
						{"AdProvider",providerObject.GetComponent<AdProviderInterface>().ToString()}
					});
					providerObject.GetComponent<AdProviderInterface>().showBanner(bannerAlignment,delegate {

					});
					break;
				}
			}
		} else {
			AnalyticsManager.Instance.SendEventHit("AdEmpty_Banner", new Dictionary<string, object>() {
				{"Placement", adPlacement},
				{"Alignment", bannerAlignment}
			});
		}
	}

	/// <summary>
	/// Hides on every provider, because which provider showed the banner is not stored.
	/// </summary>
	public void hideBanner() {
		//Hide All Providers
		foreach(GameObject providerObject in adProviderObjects) {
			providerObject.GetComponent<AdProviderInterface>().hideBanner();
		}
	}

	#endregion

	#region Interstitial

	public bool hasInterstitial() {
		//Check All Providers
		foreach(GameObject providerObject in adProviderObjects) {
			if(providerObject.GetComponent<AdProviderInterface>().hasInterstitial()) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// When ads are turned off in the persistent data, nothing happens at all, not even an
	/// analytics event.
	/// </summary>
	public void showInterstitial(string adPlacement) {
		if (DataManager.Instance.persistentObject.isShowingAds) {
			if (hasInterstitial()) {
				//Check All Providers
				foreach(GameObject providerObject in adProviderObjects) {
					if(providerObject.GetComponent<AdProviderInterface>().hasInterstitial()) {
						AnalyticsManager.Instance.SendEventHit("AdStarted_Interstitial", new Dictionary<string, object>() {
							{"Placement", adPlacement},
							{"AdProvider",providerObject.GetComponent<AdProviderInterface>().ToString()}
						});
						providerObject.GetComponent<AdProviderInterface>().showInterstitial(delegate {

						});
						break;
					}
				}
			}else{
				AnalyticsManager.Instance.SendEventHit("AdEmpty_Interstitial", new Dictionary<string, object>() {
					{"Placement", adPlacement}
				});
			}
		}
	}

	/// <summary>
	/// Counts one call in the given slot and shows an interstitial once the count reaches the
	/// slot's maximum. Example: with a maximum of 3, the first two calls only count, and the third
	/// raises the counter to 3, resets it to 0 and shows an ad. A maximum of 0 or 1 shows an ad on
	/// every call. index must be 0 or 1 to stay inside the arrays.
	/// </summary>
	public void showInterstitial(int index,string adPlacement) {
		if (DataManager.Instance.persistentObject.isShowingAds) {
			print("Show Ads Index: " + adIndexNumber [index] + "/" + adIndexMax [index]);
			// The counter resets before showInterstitial runs, so a call that finds no ad ready
			// still starts a new cycle.
			if (++adIndexNumber [index] >= adIndexMax [index]) {
				adIndexNumber [index] = 0;
				//Show Interstitial
				showInterstitial(adPlacement);
			}
		}
	}

	#endregion

	#region Video

	public bool hasVideo() {
		//Check All Providers
		foreach(GameObject providerObject in adProviderObjects) {
			if(providerObject.GetComponent<AdProviderInterface>().hasVideo()) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Unlike interstitials, videos do not check isShowingAds. onFinished runs only from the
	/// provider's completion callback, so when no provider has a video it is never called and only
	/// AdEmpty_Video is sent.
	/// </summary>
	public void showVideoAds(System.Action onFinished, string adPlacement) {
		if (hasVideo()) {
			//Check All Providers
			foreach(GameObject providerObject in adProviderObjects) {
				if(providerObject.GetComponent<AdProviderInterface>().hasVideo()) {
					print(" ### Show video " + providerObject.GetComponent<AdProviderInterface>());
					AnalyticsManager.Instance.SendEventHit("AdStarted_Video", new Dictionary<string, object>() {
						{"Placement", adPlacement},
						{"AdProvider",providerObject.GetComponent<AdProviderInterface>().ToString()}
					});
					// Copies the chosen provider into a local so the completion callback logs the
					// provider that actually showed the video.
					GameObject currentProvider = providerObject;
					providerObject.GetComponent<AdProviderInterface>().showVideo(delegate {
						AnalyticsManager.Instance.SendEventHit("AdComplete_Video", new Dictionary<string, object>() {
							{"Placement", adPlacement},
							{"AdProvider",currentProvider.GetComponent<AdProviderInterface>().ToString()}
						});
						onFinished();
					});
					break;
				}
			}
		} else {
			AnalyticsManager.Instance.SendEventHit("AdEmpty_Video", new Dictionary<string, object>() {
				{"Placement", adPlacement}
			});
		}
	}

	#endregion
}
