/*
 * Holds the game's settings as plain serializable data: app identifiers and service keys, ad
 * pacing counts, store packs and prices, cross-promotion links, ad codes and localized strings.
 * Nested classes group related settings. The two platform-aware getters return the Android value
 * on Android and the other value on every other platform. Store pack names are built from the
 * bundle id held by LocalDataManager, not from this object's bundleId field.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class LocalDataObject
{
	#region Game Settings

	public string appName;
	public string bundleId;
	public string company;
	public string googlePlayStoreBase64Key;
	public string appleId;
	public string facebookId;
	public string pushOneSignalAppID;
	public string googleProjectNumber;
	public string unityCrashReport;
	public string unityAnalyticsId;
	public string googleAnalyticsId;

    public int gameUpdateLevel;
	/// <summary>
	/// MobileManager.rateThisApp shows the rate prompt only after its call count exceeds this
	/// value.
	/// </summary>
	public int rateThisAppAfterTransitions;

	/// <summary>
	/// GlobalAdManager.CustomStart uses this as the interstitial interval for slot 0.
	/// </summary>
	public int showInterstitialAfterContinue;
	/// <summary>
	/// GlobalAdManager.CustomStart uses this as the interstitial interval for slot 1.
	/// </summary>
	public int showInterstitialAfterRestart;

	#endregion

	#region Central Store Settings

	[Serializable]
	public class ExternalLink
	{
		public string googlePlay;
		public string iTunes;

		public string getCurrentLink {
			get {
				// Any platform other than Android, including the editor, gets the iTunes link.
				return Application.platform == RuntimePlatform.Android ? googlePlay : iTunes;
			}
		}
	}

	[Serializable]
	public class CrossPromotionSettings
	{
		[Serializable]
		public class GameThumb
		{
			public string name;
			public string thumb;
			public ExternalLink link;
		}

		/// <summary>
		/// Starts as an empty array rather than null.
		/// </summary>
		public GameThumb[] thumbs = new GameThumb[0];
		public ExternalLink localStoreLink = new ExternalLink() { 
			googlePlay = "https://play.google.com/store/apps/developer?id=Calnenia",
			iTunes = "https://itunes.apple.com/us/artist/calnenia/id000000000"
		};
	}
	[Serializable]
	public class StoreSettings
	{
		[Serializable]
		public class GameCurrency
		{
			public int skuIndex;
			public int value;
		}

		public GameCurrency[] coinPacks = new GameCurrency[0];
		public GameCurrency[] diamondPacks = new GameCurrency[0];
		public string coinPrefix = ".coin";
		public string diamondPrefix = ".diamond";

		public int startCoins;
		public int startDiamonds;

		public string coinsPacksName {
			get {
				// The bundle id followed by the prefix: a bundle id of x.y gives x.y.coin with the
				// default prefix.
				return LocalDataManager.Instance.bundleId + coinPrefix;
			}
		}

		public string diamondsPacksName {
			get {
				return LocalDataManager.Instance.bundleId + diamondPrefix;
			}
		}

		public int videoAdsRewardDiamonds;
	}

    [Serializable]
    public class LocalItemsSettings {
        [Serializable]
        public class ItemPrices {
            public string name;
            public int priceCoins;
            public int priceDiamonds;
        }
        public ItemPrices[] carSkinsPrices = new ItemPrices[0];
    }

    [Serializable]
    public class AdCode
    {
        public string value1;
        public string value2;
    }

    #endregion
	public CrossPromotionSettings crossPromotion = new CrossPromotionSettings();
	public StoreSettings storeSettings = new StoreSettings();
    public LocalItemsSettings localItemsSettings = new LocalItemsSettings();
    /// <summary>
    /// These ad code fields have no initializer, unlike the settings objects above, so
    /// getUnityAdsId needs unityAds to be set before it is read.
    /// </summary>
    public AdCode chartboostAndroid;
    public AdCode chartboostiTunes;
    public AdCode unityAds;

	public string getUnityAdsId {
		get {
			return Application.platform == RuntimePlatform.Android ? unityAds.value1 : unityAds.value2;
		}
	}

    #region Localization
    public Dictionary<string, Dictionary<string, string>> localizationStrings = new Dictionary<string, Dictionary<string, string>>();
    #endregion
}
