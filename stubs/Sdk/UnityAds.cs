// Stands in for the Unity Ads SDK (UnityEngine.Advertisements), as UnityAdsManager calls it:
// supported on Android and iPhone, ready once initialised with a game id, and a shown video ends Finished.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		private static bool initialized;

		public static bool isSupported
		{
			get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; }
		}

		public static void Initialize(string appId, bool testMode)
		{
			initialized = !string.IsNullOrEmpty(appId);
			Engine.Print("[UnityAds] initialize game id " + appId + (testMode ? " (test mode)" : "") + (initialized ? "" : ": no id, no ads"));
		}

		public static bool IsReady()
		{
			return initialized;
		}

		public static void Show(string placementId, ShowOptions options)
		{
			Engine.Print("[UnityAds] show video at " + (placementId ?? "default placement"));
			options.resultCallback(ShowResult.Finished);
		}

		internal static void ResetState()
		{
			initialized = false;
		}
	}
}
