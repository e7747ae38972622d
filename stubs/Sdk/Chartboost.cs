// Stands in for the Chartboost SDK (namespace ChartboostSDK), as ChartboostCustomManager and MobileManager call it.
// Once auto-caching is on, one interstitial and one rewarded video load after half a second (didCache...).
// A shown ad is used up: it is visible for a second, then closes (a rewarded video completes first), and the
// next of its kind loads 3 s of game time after it closes. The back key closes a showing ad.
using System;
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");

		private readonly string name;

		private CBLocation(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}

	public enum CBImpressionError { NoAdFound }

	// Click errors are never raised here; the type exists for didFailToRecordClick.
	public enum CBClickError { }

	public static class Chartboost
	{
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
		public static event Action<CBLocation> didDismissInterstitial;
		public static event Action<CBLocation> didCloseInterstitial;
		public static event Action<CBLocation> didClickInterstitial;
		public static event Action<CBLocation> didCacheInterstitial;
		public static event Func<CBLocation, bool> shouldDisplayInterstitial;
		public static event Action<CBLocation> didDisplayInterstitial;

		public static event Action<CBLocation, CBImpressionError> didFailToLoadMoreApps;
		public static event Action<CBLocation> didDismissMoreApps;
		public static event Action<CBLocation> didCloseMoreApps;
		public static event Action<CBLocation> didClickMoreApps;
		public static event Action<CBLocation> didCacheMoreApps;
		public static event Func<CBLocation, bool> shouldDisplayMoreApps;
		public static event Action<CBLocation> didDisplayMoreApps;

		public static event Action<CBLocation, CBClickError> didFailToRecordClick;

		public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
		public static event Action<CBLocation> didDismissRewardedVideo;
		public static event Action<CBLocation> didCloseRewardedVideo;
		public static event Action<CBLocation> didClickRewardedVideo;
		public static event Action<CBLocation> didCacheRewardedVideo;
		public static event Func<CBLocation, bool> shouldDisplayRewardedVideo;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;
		public static event Action<CBLocation> didDisplayRewardedVideo;

		public static event Action<CBLocation> didCacheInPlay;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInPlay;
		public static event Action didPauseClickForConfirmation;

		public static event Action<CBLocation> willDisplayVideo;

		/// <summary>Seconds from auto-caching on to the first ads, and from a shown ad's close to the next one.</summary>
		private const float FirstLoadSeconds = 0.5f, NextLoadSeconds = 3f;

		private static bool autoCacheAds;
		private static bool interstitialLoaded, rewardedVideoLoaded;

		/// <summary>The ad on screen, null when none shows.</summary>
		private static ShownAd showing;

		private class ShownAd
		{
			public CBLocation location;
			public bool rewarded;
		}

		public static void setAutoCacheAds(bool autoCacheAds)
		{
			if (autoCacheAds && !Chartboost.autoCacheAds)
			{
				load(false, FirstLoadSeconds);
				load(true, FirstLoadSeconds);
			}
			Chartboost.autoCacheAds = autoCacheAds;
		}

		public static void setShouldRequestInterstitialsInFirstSession(bool shouldRequest)
		{
		}

		public static void setShouldDisplayLoadingViewForMoreApps(bool shouldDisplay)
		{
		}

		public static bool hasInterstitial(CBLocation location)
		{
			return interstitialLoaded;
		}

		public static bool hasRewardedVideo(CBLocation location)
		{
			return rewardedVideoLoaded;
		}

		public static bool isImpressionVisible()
		{
			return showing != null;
		}

		public static void showInterstitial(CBLocation location)
		{
			show(location, false);
		}

		public static void showRewardedVideo(CBLocation location)
		{
			show(location, true);
		}

		private static void show(CBLocation location, bool rewarded)
		{
			string kind = rewarded ? "rewarded video" : "interstitial";
			if (!(rewarded ? rewardedVideoLoaded : interstitialLoaded) || showing != null)
			{
				Engine.Print("[Chartboost] no " + kind + " at " + location);
				Action<CBLocation, CBImpressionError> failed = rewarded ? didFailToLoadRewardedVideo : didFailToLoadInterstitial;
				if (failed != null) failed(location, CBImpressionError.NoAdFound);
				return;
			}
			Engine.Print("[Chartboost] show " + kind + " at " + location);
			Func<CBLocation, bool> should = rewarded ? shouldDisplayRewardedVideo : shouldDisplayInterstitial;
			if (should != null)
			{
				foreach (Func<CBLocation, bool> handler in should.GetInvocationList())
				{
					if (!handler(location))
					{
						Engine.Print("[Chartboost] " + kind + " at " + location + " not displayed");
						return;
					}
				}
			}
			if (rewarded) rewardedVideoLoaded = false;
			else interstitialLoaded = false;
			ShownAd ad = new ShownAd { location = location, rewarded = rewarded };
			showing = ad;
			if (rewarded && willDisplayVideo != null) willDisplayVideo(location);
			Action<CBLocation> displayed = rewarded ? didDisplayRewardedVideo : didDisplayInterstitial;
			if (displayed != null) displayed(location);
			Engine.Schedule(1f, () => {
				if (showing != ad) return;
				// The reward amount is set per app on the ad network's side; the stand-in pays one.
				if (rewarded && didCompleteRewardedVideo != null) didCompleteRewardedVideo(location, 1);
				close(ad);
			});
		}

		private static void close(ShownAd ad)
		{
			showing = null;
			Engine.Print("[Chartboost] " + (ad.rewarded ? "rewarded video" : "interstitial") + " at " + ad.location + " closed");
			Action<CBLocation> closed = ad.rewarded ? didCloseRewardedVideo : didCloseInterstitial;
			if (closed != null) closed(ad.location);
			if (autoCacheAds) load(ad.rewarded, NextLoadSeconds);
		}

		private static void load(bool rewarded, float seconds)
		{
			Engine.Schedule(seconds, () => {
				if (rewarded) rewardedVideoLoaded = true;
				else interstitialLoaded = true;
				Action<CBLocation> cached = rewarded ? didCacheRewardedVideo : didCacheInterstitial;
				if (cached != null) cached(CBLocation.Default);
			});
		}

		/// <summary>Closes the showing ad (without its reward); false when none shows.</summary>
		internal static bool closeShowing()
		{
			if (showing == null) return false;
			close(showing);
			return true;
		}

		internal static void ResetState()
		{
			didFailToLoadInterstitial = null; didDismissInterstitial = null; didCloseInterstitial = null;
			didClickInterstitial = null; didCacheInterstitial = null; shouldDisplayInterstitial = null; didDisplayInterstitial = null;
			didFailToLoadMoreApps = null; didDismissMoreApps = null; didCloseMoreApps = null;
			didClickMoreApps = null; didCacheMoreApps = null; shouldDisplayMoreApps = null; didDisplayMoreApps = null;
			didFailToRecordClick = null;
			didFailToLoadRewardedVideo = null; didDismissRewardedVideo = null; didCloseRewardedVideo = null; didClickRewardedVideo = null;
			didCacheRewardedVideo = null; shouldDisplayRewardedVideo = null; didCompleteRewardedVideo = null; didDisplayRewardedVideo = null;
			didCacheInPlay = null; didFailToLoadInPlay = null; didPauseClickForConfirmation = null;
			willDisplayVideo = null;
			autoCacheAds = false;
			interstitialLoaded = false;
			rewardedVideoLoaded = false;
			showing = null;
		}
	}

	public static class CBExternal
	{
		/// <summary>The back key: closes a showing ad and returns true; false when none shows.</summary>
		public static bool onBackPressed()
		{
			return Chartboost.closeShowing();
		}
	}
}
