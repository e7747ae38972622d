/*
 * Chartboost ad provider for the shared ad interface, offering interstitials and rewarded videos
 * at the default location and no banner. CustomStart subscribes a logging handler to each SDK
 * event it names, then turns on auto-caching and first-session interstitial requests.
 * showInterstitial and showVideo add short-lived handlers of their own, which unsubscribe after
 * firing and sit alongside the permanent logging ones. Update polls impression visibility every
 * frame, pausing game music while an ad is on screen and restoring it afterwards.
 */
using UnityEngine;

public class ChartboostCustomManager : PersistentLocalSingleton<ChartboostCustomManager>, AdProviderInterface
{
     
    /// <summary>
    /// True if an impression was visible at the previous poll. Update compares against it so music
    /// is paused and restored only when visibility changes.
    /// </summary>
    private bool hadImpressionVisible = false;

    /// <summary>
    /// Used by both availability checks and by showRewardedVideo. showInterstitial passes
    /// CBLocation.Default directly, which is the same value.
    /// </summary>
    private readonly ChartboostSDK.CBLocation defaultLocation = ChartboostSDK.CBLocation.Default;

    /// <summary>
    /// Subscriptions made here are never removed, so they last for the object's lifetime alongside
    /// the one-shot handlers added per show.
    /// </summary>
    protected override void CustomStart()
    {  
        //Interstitial
        ChartboostSDK.Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
        // Dismiss and close are subscribed separately, and both only log.
        ChartboostSDK.Chartboost.didDismissInterstitial += didDismissInterstitial;
        ChartboostSDK.Chartboost.didCloseInterstitial += didCloseInterstitial;
        ChartboostSDK.Chartboost.didClickInterstitial += didClickInterstitial;
        ChartboostSDK.Chartboost.didCacheInterstitial += didCacheInterstitial;
        ChartboostSDK.Chartboost.shouldDisplayInterstitial += shouldDisplayInterstitial;
        ChartboostSDK.Chartboost.didDisplayInterstitial +=didDisplayInterstitial;

        // More Apps
        ChartboostSDK.Chartboost.didFailToLoadMoreApps += didFailToLoadMoreApps;
        ChartboostSDK.Chartboost.didDismissMoreApps += didDismissMoreApps;
        ChartboostSDK.Chartboost.didCloseMoreApps += didCloseMoreApps;
        ChartboostSDK.Chartboost.didClickMoreApps += didClickMoreApps;
        ChartboostSDK.Chartboost.didCacheMoreApps += didCacheMoreApps;
        ChartboostSDK.Chartboost.shouldDisplayMoreApps += shouldDisplayMoreApps;
        ChartboostSDK.Chartboost.didDisplayMoreApps +=didDisplayMoreApps;

        // Click-through Conversion Errors
        ChartboostSDK.Chartboost.didFailToRecordClick += didFailToRecordClick;

        // Rewarded Videos
        ChartboostSDK.Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
        ChartboostSDK.Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
        ChartboostSDK.Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
        ChartboostSDK.Chartboost.didClickRewardedVideo += didClickRewardedVideo;
        ChartboostSDK.Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
        ChartboostSDK.Chartboost.shouldDisplayRewardedVideo += shouldDisplayRewardedVideo;
        ChartboostSDK.Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
        ChartboostSDK.Chartboost.didDisplayRewardedVideo +=didDisplayRewardedVideo;

        // In-Plays
        ChartboostSDK.Chartboost.didCacheInPlay += didCacheInPlay;
        ChartboostSDK.Chartboost.didFailToLoadInPlay += didFailToLoadInPlay;
        ChartboostSDK.Chartboost.didPauseClickForConfirmation +=didPauseClickForConfirmation;

        // Impression-Visible
        ChartboostSDK.Chartboost.willDisplayVideo += willDisplayVideo;

        
        print ("Chartboost init!");
		// No cache calls exist in this class, so ad availability depends on the SDK caching on its
		// own.
		ChartboostSDK.Chartboost.setAutoCacheAds (true);
		ChartboostSDK.Chartboost.setShouldRequestInterstitialsInFirstSession (true);
		ChartboostSDK.Chartboost.setShouldDisplayLoadingViewForMoreApps (true);

	}
	#region AdProviderInterface Members
	
	/// <summary>
	/// Returning false tells callers there is nothing to show; showBanner and hideBanner do
	/// nothing.
	/// </summary>
	public bool hasBanner()
	{
		// no banner provided by chartboost
		return false;
	}
	
	public void showBanner(string bannerAlignment, System.Action onClickAction)
	{

	}
	
	public void hideBanner()
	{
		// no banner provided by chartboost

	}

	public bool hasInterstitial(){
		// Only asks whether an interstitial is already cached for the default location; no request
		// is made when it is not.
		return ChartboostSDK.Chartboost.hasInterstitial (defaultLocation);
	}

	public void showInterstitial(System.Action onClickAction){
		// Declared as null first so the lambda can refer to itself and unsubscribe. The handler
		// only logs the close.
		System.Action<ChartboostSDK.CBLocation> onFinishedLocal = null;

		onFinishedLocal = (location) => {
			Debug.Log("Chartboost Custom: didCloseInterstitial "+location);
			ChartboostSDK.Chartboost.didCloseInterstitial -= onFinishedLocal;
		};
		
		ChartboostSDK.Chartboost.didCloseInterstitial	+= onFinishedLocal;
		ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
	}

	public bool hasVideo(){
		// Like hasInterstitial, this only reports what the SDK already has cached.
		return ChartboostSDK.Chartboost.hasRewardedVideo(defaultLocation);
	}
    public bool onBackPressed()
    {
		// Hands the SDK bridge's back-press result straight back to the caller.
		return ChartboostSDK.CBExternal.onBackPressed();
	}

	/// <summary>
	/// Adds three one-shot handlers for complete, close and failed-load. Each removes itself, and a
	/// close or failed load also removes the complete handler, so a skipped video pays nothing later.
	/// </summary>
	public void showVideo(System.Action onRewardAction){
		// The same null-then-assign pattern is needed here because each handler removes itself by
		// reference.
		System.Action<ChartboostSDK.CBLocation, int> onFinishedLocal = null;

		// The reward amount is ignored; any completion runs onRewardAction if one was given.
		onFinishedLocal = (location,reward) => {
			Debug.Log("Chartboost Custom: didCompleteRewardedVideo "+location);
			ChartboostSDK.Chartboost.didCompleteRewardedVideo -= onFinishedLocal;
            if (onRewardAction != null)
            {
				onRewardAction();
			}
		};
		
		ChartboostSDK.Chartboost.didCompleteRewardedVideo += onFinishedLocal;


		System.Action<ChartboostSDK.CBLocation> onSkippedLocal = null;
		
		// Removing onFinishedLocal after it has already removed itself is a no-op for a C# event,
		// so a close that follows completion does no harm.
		onSkippedLocal = (location) => {
			ChartboostSDK.Chartboost.didCloseRewardedVideo -= onSkippedLocal;
			ChartboostSDK.Chartboost.didCompleteRewardedVideo -= onFinishedLocal;
		};
		ChartboostSDK.Chartboost.didCloseRewardedVideo += onSkippedLocal;

		System.Action<ChartboostSDK.CBLocation, ChartboostSDK.CBImpressionError> onFailedLocal = null;
		
		// Example: complete then close removes the complete and close handlers, but this one stays
		// subscribed until a later rewarded-video load failure runs it.
		onFailedLocal = (location,error) => {
			ChartboostSDK.Chartboost.didFailToLoadRewardedVideo -= onFailedLocal;
			ChartboostSDK.Chartboost.didCompleteRewardedVideo -= onFinishedLocal;
		};
		ChartboostSDK.Chartboost.didFailToLoadRewardedVideo += onFailedLocal;

		// All three handlers are subscribed before the show, so an event raised by the show call
		// itself is not missed.
		ChartboostSDK.Chartboost.showRewardedVideo(defaultLocation);
	}

	#endregion

	void Update()
	{
		// Edge-triggered: music pauses once when an impression appears, not on every frame while
		// it stays visible.
		if( ChartboostSDK.Chartboost.isImpressionVisible() && !hadImpressionVisible )
		{
			print("ads!!!");
			hadImpressionVisible = true;
			SoundManager.Instance.pauseAllMusic();
		}
		
		if( !ChartboostSDK.Chartboost.isImpressionVisible() && hadImpressionVisible )
		{
			// Restore runs once on the frame visibility drops; after that, a new impression can
			// pause the music again.
			print("exit ads!!!");
			hadImpressionVisible = false;
			SoundManager.Instance.restoreMusic();
			
		}
	}
	
	// interstitial
	void didFailToLoadInterstitial(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error)
	{
		// Load failures are only logged; fetching again is left to the SDK's auto-caching.
		Debug.Log(string.Format("Chartboost: didFailToLoadInterstitial: {0} at location {1}", error,location));
	}
	
	void didDismissInterstitial(ChartboostSDK.CBLocation location)
	{
		Debug.Log("Chartboost: didDismissInterstitial: " + location);
	}
	
	/// <summary>
	/// Permanent log handler; showInterstitial's one-shot handler is added to this same event.
	/// </summary>
	void didCloseInterstitial(ChartboostSDK.CBLocation location)
	{
		Debug.Log("Chartboost: didCloseInterstitial: " + location);
	}
	
	void didClickInterstitial(ChartboostSDK.CBLocation location)
	{
		Debug.Log("Chartboost: didClickInterstitial: " + location);
	}
	
	void didCacheInterstitial(ChartboostSDK.CBLocation location)
	{
		Debug.Log("Chartboost: didCacheInterstitial: " + location);
	}
	
	bool shouldDisplayInterstitial(ChartboostSDK.CBLocation location)
	{
		// Returning true lets every interstitial display; the more-apps and rewarded-video
		// versions below do the same.
		Debug.Log("Chartboost: shouldDisplayInterstitial: " + location);
		return true;
	}
	
	void didDisplayInterstitial(ChartboostSDK.CBLocation location)
	{
		Debug.Log("Chartboost: didDisplayInterstitial: " + location);
	}

	// more apps
	void didFailToLoadMoreApps(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error)
	{
		Debug.Log(string.Format("Chartboost: didFailToLoadMoreApps: {0} at location: {1}", error, location));
	}
	
	void didDismissMoreApps(ChartboostSDK.CBLocation location)
	{
		Debug.Log(string.Format("Chartboost: didDismissMoreApps at location: {0}", location));
	}
	
	void didCloseMoreApps(ChartboostSDK.CBLocation location)
	{
		Debug.Log(string.Format("Chartboost: didCloseMoreApps at location: {0}", location));
	}
	
	void didClickMoreApps(ChartboostSDK.CBLocation location)
	{
		Debug.Log(string.Format("Chartboost: didClickMoreApps at location: {0}", location));
	}
	
	void didCacheMoreApps(ChartboostSDK.CBLocation location)
	{
		Debug.Log(string.Format("Chartboost: didCacheMoreApps at location: {0}", location));
	}
	
	bool shouldDisplayMoreApps(ChartboostSDK.CBLocation location)
	{
		Debug.Log(string.Format("Chartboost: shouldDisplayMoreApps at location: {0}", location));
		return true;
	}
	
	void didDisplayMoreApps(ChartboostSDK.CBLocation location)
	{
		Debug.Log("Chartboost: didDisplayMoreApps: " + location);
	}

	// click conversion
	void didFailToRecordClick(ChartboostSDK.CBLocation location, ChartboostSDK.CBClickError error)
	{
		Debug.Log(string.Format("Chartboost: didFailToRecordClick: {0} at location: {1}", error, location));
	}

	// rewarded video
	void didFailToLoadRewardedVideo(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error)
	{
		Debug.Log(string.Format("Chartboost: didFailToLoadRewardedVideo: {0} at location {1}", error,location));
	}
	
	void didDismissRewardedVideo(ChartboostSDK.CBLocation location)
	{
		Debug.Log("Chartboost: didDismissRewardedVideo: " + location);
	}
	
	void didCloseRewardedVideo(ChartboostSDK.CBLocation location)
	{
		Debug.Log("Chartboost: didCloseRewardedVideo: " + location);
	}
	
	void didClickRewardedVideo(ChartboostSDK.CBLocation location)
	{
		Debug.Log("Chartboost: didClickRewardedVideo: " + location);
	}
	
	void didCacheRewardedVideo(ChartboostSDK.CBLocation location)
	{
		Debug.Log("Chartboost: didCacheRewardedVideo: " + location);
	}
	
	bool shouldDisplayRewardedVideo(ChartboostSDK.CBLocation location)
	{
		Debug.Log("Chartboost: shouldDisplayRewardedVideo: " + location);
		return true;
	}
	
	void didCompleteRewardedVideo(ChartboostSDK.CBLocation location, int reward)
	{
		// Logs the reward amount that showVideo's own handler ignores.
		Debug.Log(string.Format("Chartboost: didCompleteRewardedVideo: reward {0} at location {1}", reward,location));
	}
	
	void didDisplayRewardedVideo(ChartboostSDK.CBLocation location)
	{
		Debug.Log("Chartboost: didDisplayRewardedVideo: " + location);
	}

	// in plays
	void didCacheInPlay(ChartboostSDK.CBLocation location)
	{
		Debug.Log("Chartboost: didCacheInPlay called: " + location );
	}
	
	void didFailToLoadInPlay(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error)
	{
		Debug.Log(string.Format("Chartboost: didFailToLoadInPlay: {0} at location: {1}", error, location)); 	
	}
	
	void didPauseClickForConfirmation()
	{
		Debug.Log( "Chartboost: didPauseClickForConfirmation called" );
	}

	// impression visible
	void willDisplayVideo(ChartboostSDK.CBLocation location)
	{
		// Only logs; music pausing comes from Update's polling, not from this event.
		Debug.Log("Chartboost: willDisplayVideo: " + location);
	}
}
