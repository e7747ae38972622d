// Stands in for the AATKit ad mediation binding (AATKitBinding), as AddAppterManager calls it.
// It answers by SendMessage to the object named in Init, with the placement name: a reloaded placement gets
// OnHaveAd; a shown fullscreen ad sends OnPauseForAd, OnUserEarnedIncentive and OnResumeAfterAd when it
// closes a second later, and is used up: an auto-reloading placement has the next ad 3 s of game time after
// that (the given seconds, if longer); showing a placement that has no ad sends OnNoAd.
using System.Collections.Generic;
using UnityEngine;

public static class AATKitBinding
{
	public enum Network { KiipRewardedVideo, Chartboost, GoogleAds, MoPub, Ogury, Fyber, RevMob, IronSource }

	public enum PlacementSize { BannerAuto, Fullscreen }

	public enum BannerAlignment { TopLeft, TopCenter, TopRight, BottomLeft, BottomCenter, BottomRight }

	private class Placement
	{
		public PlacementSize size;
		public bool hasAd;
		public bool inView;
		public float autoReloadSeconds;
	}

	/// <summary>Seconds from a shown fullscreen ad's close to the next ad of an auto-reloading placement, at the least.</summary>
	private const float NextLoadSeconds = 3f;

	private static string receiverName;
	private static readonly Dictionary<string, Placement> placements = new Dictionary<string, Placement>();

	public static string GetVersion()
	{
		return "stand-in";
	}

	public static void Init(string receiverObjectName)
	{
		receiverName = receiverObjectName;
		Engine.Print("[AATKit] init, answers to " + receiverObjectName);
	}

	public static void SetNetworkEnabled(Network network, bool enabled)
	{
	}

	public static void CreatePlacement(string placementName, PlacementSize size)
	{
		placements[placementName] = new Placement { size = size };
	}

	public static void RemovePlacementFromView(string placementName)
	{
		Placement placement = placements[placementName];
		if (placement.inView)
		{
			placement.inView = false;
			Engine.Print("[AATKit] banner " + placementName + " hidden");
		}
	}

	public static void AddPlacementToView(string placementName)
	{
		placements[placementName].inView = true;
		Engine.Print("[AATKit] banner " + placementName + " shows");
	}

	public static void SetPlacementAlignment(string placementName, BannerAlignment alignment)
	{
	}

	/// <summary>The placement loads an ad by the next frame.</summary>
	public static void ReloadPlacement(string placementName)
	{
		loadLater(placementName, placements[placementName], 0);
	}

	/// <summary>The placement loads an ad after the given seconds, and again after each shown ad closes (see NextLoadSeconds).</summary>
	public static void StartPlacementAutoReloadWithSeconds(string placementName, int seconds)
	{
		Placement placement = placements[placementName];
		placement.autoReloadSeconds = seconds;
		loadLater(placementName, placement, seconds);
	}

	public static void ShowPlacement(string placementName)
	{
		Placement placement = placements[placementName];
		if (!placement.hasAd)
		{
			send("OnNoAd", placementName);
			return;
		}
		placement.hasAd = false;
		Engine.Print("[AATKit] show fullscreen ad " + placementName);
		send("OnPauseForAd", placementName);
		Engine.Schedule(1f, () => {
			if (!isCurrent(placementName, placement)) return;
			Engine.Print("[AATKit] fullscreen ad " + placementName + " closed");
			// The stand-in can't tell rewarded networks from others, so every fullscreen ad may pay.
			send("OnUserEarnedIncentive", placementName);
			send("OnResumeAfterAd", placementName);
			if (placement.autoReloadSeconds > 0) loadLater(placementName, placement, Mathf.Max(placement.autoReloadSeconds, NextLoadSeconds));
		});
	}

	private static void loadLater(string placementName, Placement placement, float seconds)
	{
		Engine.Schedule(seconds, () => {
			if (!isCurrent(placementName, placement)) return;
			placement.hasAd = true;
			send("OnHaveAd", placementName);
		});
	}

	/// <summary>False once the placement was created again or the stand-in was reset.</summary>
	private static bool isCurrent(string placementName, Placement placement)
	{
		Placement current;
		return placements.TryGetValue(placementName, out current) && current == placement;
	}

	private static void send(string message, string placementName)
	{
		GameObject receiver = receiverName == null ? null : GameObject.Find(receiverName);
		if (receiver != null) receiver.SendMessage(message, placementName);
	}

	internal static void ResetState()
	{
		receiverName = null;
		placements.Clear();
	}
}
