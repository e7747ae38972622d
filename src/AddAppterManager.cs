/*
 * Drives the AATKit ad SDK through three placements: a banner, an interstitial and a rewarded
 * video, all created in CustomStart outside the editor. Each placement adds itself to a shared
 * list, and the public On* callbacks pass each SDK event to every placement whose name matches. A
 * show request is stored as a pending action. It runs at once if the ad is loaded and not showing,
 * or else when a later have-ad event marks the placement loaded. After a resume, no-ad or empty
 * event a placement clears its flags. Banners then request a fresh load and show again if they
 * were visible, while fullscreen placements rely on the SDK's auto-reload.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AddAppterManager : PersistentLocalSingleton<AddAppterManager>, AdProviderInterface
{

    /// <summary>
    /// Placement names handed to the SDK; the On* callbacks compare incoming names against these to
    /// find the right placement.
    /// </summary>
    private const string bannerId = "BannerPlacement";
    private const string interstitialId = "FullscreenPlacement";
	private const string rewardVideoId = "RewardedVideo";

    private AdPlacement bannerPlacement;
    private AdPlacement interstitialPlacement;
	private AdPlacement videoPlacement;


    /// <summary>
    /// Filled by the AdPlacement constructor rather than by this class; every callback walks it to
    /// find placements by name.
    /// </summary>
    private readonly List<AdPlacement> placements = new List<AdPlacement>();

	protected override void CustomStart()
	{
		// In the editor no placements are made, so hasBanner, hasInterstitial and hasVideo all
		// return false there.
		if (Application.isEditor)
			return;

		print ("AddAppter init :" + AATKitBinding.GetVersion ());
		
		// Passes this object's name to the binding so its events can be routed to the On* methods
		// below.
		AATKitBinding.Init (gameObject.name);
		
		// On Android these networks are switched off before any placement is created.
		if (Application.platform == RuntimePlatform.Android) {
			AATKitBinding.SetNetworkEnabled (AATKitBinding.Network.KiipRewardedVideo, false);
			AATKitBinding.SetNetworkEnabled (AATKitBinding.Network.Chartboost, false);
			AATKitBinding.SetNetworkEnabled (AATKitBinding.Network.GoogleAds, false);
			AATKitBinding.SetNetworkEnabled (AATKitBinding.Network.MoPub, false);
			AATKitBinding.SetNetworkEnabled (AATKitBinding.Network.Ogury, false);
			AATKitBinding.SetNetworkEnabled (AATKitBinding.Network.Fyber, false);
			AATKitBinding.SetNetworkEnabled (AATKitBinding.Network.RevMob, false);
			AATKitBinding.SetNetworkEnabled (AATKitBinding.Network.IronSource, false);
		}
		
		// Each constructor creates the native placement, starts loading it and registers it
		// through AddAppterManager.Instance, so the singleton must already be reachable here.
		bannerPlacement = new AdPlacement (bannerId, AATKitBinding.PlacementSize.BannerAuto);
		interstitialPlacement = new AdPlacement (interstitialId, AATKitBinding.PlacementSize.Fullscreen);
		videoPlacement = new AdPlacement (rewardVideoId, AATKitBinding.PlacementSize.Fullscreen);

	}
	
	#region Callbacks invoked by native code
	// Again, must be public but should not be visible otherwise
	public void OnHaveAd(string placementName)
	{
		Debug.Log("onHaveAd event: " + placementName); 
		
		foreach (AdPlacement placement in placements)
		{
			// Marks the placement loaded and runs a pending show, if any; a second have-ad for a
			// placement that is already loaded changes nothing.
			if (placement.placementName == placementName)
			{
                placement.loadPlacement();
			}
		}
	}
	
	public void OnNoAd(string placementName)
	{
		Debug.Log("onNoAd event: " + placementName); 
        foreach (AdPlacement placement in placements)
        {
            if (placement.placementName == placementName)
            {
                // No-ad and showing-empty events both end in reloadPlacement, which clears the
                // flags and, for banners, asks for a new ad.
                placement.onNoPlacement();
            }
        }
	}
	
	public void OnPauseForAd(string placementName)
	{
		Debug.Log("onPauseForAd event: " + placementName); 
        foreach (AdPlacement placement in placements)
        {
            if (placement.placementName == placementName)
            {
                placement.onPauseForPlacement();
            }
        }
	}
	
	public void OnResumeAfterAd(string placementName)
	{
		Debug.Log("onResumeAfterAd event: " + placementName);
        foreach (AdPlacement placement in placements)
        {
            if (placement.placementName == placementName)
            {
                placement.onResumeAfterPlacement();
            }
        }

		// When the SDK gives no usable name, every loaded and showing fullscreen placement is
		// resumed instead. Such names never equal the three placement constants, so the named loop
		// above matched nothing and no placement is resumed twice.
		if (String.IsNullOrEmpty (placementName) || placementName == "Unknown") {
			foreach (AdPlacement placement in placements) {
				if(!placement.isBanner && placement.isLoaded && placement.isShowing ){
					placement.onResumeAfterPlacement();
				}
			}
		}
    }
	
	public void OnShowingEmpty(string placementName)
	{
		Debug.Log("onShowingEmpty event: " + placementName); 
		foreach (AdPlacement placement in placements)
		{
			if (placement.placementName == placementName)
			{
				placement.loadEmptyPlacement();
			}
		}
	}
	
	public void OnUserEarnedIncentive(string placementName)
	{
		Debug.Log("onUserEarnedIncentive event: " + placementName);
        foreach (AdPlacement placement in placements)
        {
            if (placement.placementName == placementName)
            {
                // The placement itself only fires the stored reward action for fullscreen
                // placements, and only once per show.
                placement.onUserEarnedIncentive();
            }
        }
	}
	
	public void OnOrientationChange(string orientation)
	{
		Debug.Log("onOrientationChange event: " + orientation);
	}
	#endregion

    private static AATKitBinding.BannerAlignment bannerAlignmentFromString(string baName)
    {
        // A null or unrecognised name matches no case and keeps BottomCenter.
        AATKitBinding.BannerAlignment bAlignment = AATKitBinding.BannerAlignment.BottomCenter;
        switch (baName)
        {
            case "TopLeft":
                bAlignment = AATKitBinding.BannerAlignment.TopLeft;
                break;
            case "TopCenter":
                bAlignment = AATKitBinding.BannerAlignment.TopCenter;
                break;
            case "TopRight":
                bAlignment = AATKitBinding.BannerAlignment.TopRight;
                break;
            case "BottomLeft":
                bAlignment = AATKitBinding.BannerAlignment.BottomLeft;
                break;
            case "BottomCenter":
                bAlignment = AATKitBinding.BannerAlignment.BottomCenter;
                break;
            case "BottomRight":
                bAlignment = AATKitBinding.BannerAlignment.BottomRight;
                break;
        }

        return bAlignment;
    }


    #region AdProviderInterface Members

    public bool hasBanner()
    {

		// The editor and null checks keep this false until CustomStart has created the banner on a
		// device.
		return !Application.isEditor && bannerPlacement != null && bannerPlacement.isLoaded;
    }

    public void showBanner(string bannerAlignment, Action onClickAction)
    {
        // With no loaded banner the request is dropped, not queued for later.
        if (hasBanner())
            bannerPlacement.showBanner(bannerAlignmentFromString(bannerAlignment),onClickAction);

    }

    public void hideBanner()
    {
        // Also reaches a banner whose reload is pending, so its show is cancelled.
        if (bannerPlacement != null)
            bannerPlacement.hidePlacement();
    }


    public bool hasInterstitial()
    {
        return interstitialPlacement != null && interstitialPlacement.isLoaded;
    }

    public void showInterstitial(Action onClickAction)
    {

        // Needs the placement made by CustomStart, so callers check hasInterstitial first. It is
        // shown with no callbacks, so nothing runs on show, reward or resume.
        interstitialPlacement.showPlacement(null,null ,null);
    }
    public bool hasVideo()
    {
        return videoPlacement != null && videoPlacement.isLoaded;
    }

    public void showVideo(Action onFinished)
    {

        // onFinished is stored as the incentive callback, so it runs on the user-earned-incentive
        // event rather than when the video closes.
        videoPlacement.showPlacement(null, onFinished);
    }
    #endregion


    /// <summary>
    /// State for one native placement. isLoaded is set by have-ad and cleared on reload, isShowing
    /// is set when the pending show runs, and the three actions are one-shot callbacks cleared
    /// after they run.
    /// </summary>
    private class AdPlacement
    {
        public readonly string placementName;
        private AATKitBinding.PlacementSize placementSize;
        /// <summary>
        /// Read when the banner is added to view and kept between shows.
        /// </summary>
        private AATKitBinding.BannerAlignment bannerAlignment = AATKitBinding.BannerAlignment.BottomCenter;
        public bool isShowing = false;
        public bool isLoaded = false;
        private Action onLoaded;
        private Action onIncentive;
        private Action onResume;

        public AdPlacement(string mPlacementName, AATKitBinding.PlacementSize mPplacementSize)
        {
            placementName = mPlacementName;
            placementSize = mPplacementSize;


            AATKitBinding.CreatePlacement(placementName, placementSize);

            // Banners start detached from the view and load once; each later load is requested by
            // reloadPlacement. Fullscreen placements instead get the SDK's auto-reload with a
            // one-second interval.
            if (isBanner)
            {
                AATKitBinding.RemovePlacementFromView(placementName);
                AATKitBinding.ReloadPlacement(placementName);
            }
            else
            {
                AATKitBinding.StartPlacementAutoReloadWithSeconds(placementName, 1);
            }


            // Registration lets the manager's name-matching callbacks reach this placement.
            if (AddAppterManager.Instance.placements.IndexOf(this) == -1)
                AddAppterManager.Instance.placements.Add(this);
        }

        public bool isBanner
        {
            // Any size other than Fullscreen counts as a banner, BannerAuto included.
            get { return placementSize != AATKitBinding.PlacementSize.Fullscreen; }
        }

        public void loadPlacement()
        {
            // The guard keeps repeated have-ad events from running a show again; onLoaded is
            // nulled so it fires only once.
            if (!isLoaded)
            {
                isLoaded = true;
                if (onLoaded != null)
                {
                    onLoaded();
                    onLoaded = null;
                }

            }
        }

        public void showBanner(AATKitBinding.BannerAlignment mBannerAlignment,Action onClickAction=null)
        {
            // The pending action reads this field when it runs, not when it was built, so the
            // latest alignment is the one applied.
            bannerAlignment = mBannerAlignment;
            showPlacement(null, null,onClickAction);
        }

        public void showPlacement(Action onShowPlacement = null, Action pOnUserEarnedIncentive = null
,Action onClickAction = null)
        {
            Debug.Log("### Try Show placement " + placementName +" , is loaded "+ isLoaded+ " is Showing "+isShowing);

            // A new call replaces any earlier pending action and callbacks. The click action
            // becomes the resume callback that onResumeAfterPlacement runs.
            onResume = onClickAction;
            onIncentive = pOnUserEarnedIncentive;

            onLoaded = () =>
            {
                Debug.Log("Show placement " + placementName);
                isShowing = true;

                if (isBanner)
                {
                    AATKitBinding.AddPlacementToView(placementName);
                    AATKitBinding.SetPlacementAlignment(placementName, bannerAlignment);
                }
                else
                {
                    AATKitBinding.ShowPlacement(placementName);
                }


                if (onShowPlacement != null)
                {
                    onShowPlacement();
                }
            };

            // Example: a loaded banner that is not showing appears now. One still loading, or
            // already showing, keeps onLoaded until a reload clears isLoaded and a later have-ad
            // lets loadPlacement run it.
            if (isLoaded && !isShowing)
            {
                onLoaded();
                onLoaded = null;
            }
        }
        public void hidePlacement()
        {
            // Fullscreen placements are never hidden here; their pending show and showing state
            // stay as they are.
            if (isBanner)
                onLoaded = null;
            if (isShowing && isBanner)
            {
                isShowing = false;
                AATKitBinding.RemovePlacementFromView(placementName);
            }
        }

        public void loadEmptyPlacement()
        {
            reloadPlacement();
        }

        public void onNoPlacement()
        {
            reloadPlacement();
        }

        public void onPauseForPlacement()
        {

        }

        public void onResumeAfterPlacement()
        {
			// The callback is taken before the reload because, for a visible banner,
			// reloadPlacement calls showPlacement, which resets onResume to null.
			if (onResume != null)
            {
				onResume();
				onResume = null;
            }
            reloadPlacement();
        }

        public void onUserEarnedIncentive()
        {
            if (!isBanner && onIncentive != null)
            {
                onIncentive();
                onIncentive = null;
            }
        }

        private void reloadPlacement()
        {
            // wasShowing is captured before the flags are cleared, so a banner that was visible
            // can be requested again.
            bool wasShowing = isShowing;

            isShowing = false;
            isLoaded = false;

            // Fullscreen placements only clear their flags here; the auto-reload started in the
            // constructor brings the next have-ad.
            if (isBanner)
            {
                AATKitBinding.ReloadPlacement(placementName);
                if (wasShowing)
                {
                    // Requests the show again with no callbacks but the stored alignment, so the
                    // banner reappears once the reloaded ad arrives.
                    showPlacement();
                }
            }
        }
    }


}
