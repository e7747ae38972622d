// Stands in for the Unity Ads SDK (UnityEngine.Advertisements), as UnityAdsManager calls it: supported on
// Android and iPhone. Once initialised with a game id, a video loads after half a second; a shown video ends
// Finished and is used up, so IsReady is false until the next has loaded, 3 s of game time later.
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
		/// <summary>Seconds from Initialize to the first video, and from a shown video to the next one.</summary>
		private const float FirstLoadSeconds = 0.5f, NextLoadSeconds = 3f;

		private static bool ready;

		public static bool isSupported
		{
			get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; }
		}

		public static void Initialize(string appId, bool testMode)
		{
			bool initialized = !string.IsNullOrEmpty(appId);
			Engine.Print("[UnityAds] initialize game id " + appId + (testMode ? " (test mode)" : "") + (initialized ? "" : ": no id, no ads"));
			if (initialized) Engine.Schedule(FirstLoadSeconds, () => ready = true);
		}

		public static bool IsReady()
		{
			return ready;
		}

		public static void Show(string placementId, ShowOptions options)
		{
			ready = false;
			Engine.Print("[UnityAds] show video at " + (placementId ?? "default placement"));
			Engine.Schedule(NextLoadSeconds, () => ready = true);
			options.resultCallback(ShowResult.Finished);
		}

		internal static void ResetState()
		{
			ready = false;
		}
	}
}
