/// <summary>
/// Contract for an ad network that reports whether banner, interstitial and rewarded video ads are
/// available and shows them with callbacks.
/// </summary>
public interface AdProviderInterface
{
    #region Banner
    bool hasBanner();
    void showBanner(string bannerAlignment, System.Action onClickAction);
    void hideBanner();
    #endregion

    #region Interstitial
    bool hasInterstitial();
    void showInterstitial(System.Action onClickAction);
    #endregion

    #region Video
    bool hasVideo();
    void showVideo(System.Action onRewardAction);
    #endregion

}
