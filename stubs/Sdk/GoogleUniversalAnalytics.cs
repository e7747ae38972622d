// Stands in for the Google Universal Analytics client (GoogleUniversalAnalytics), as SeltetorGoogleAnalytics
// calls it. A hit is built as Measurement Protocol fields and, since nothing may leave this machine, "sent"
// by appending its payload, one line a hit, to the offline cache file given to initialize.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public class GoogleUniversalAnalytics
{
	public enum HitType { Event, Screenview, Exception, Transaction }

	private static GoogleUniversalAnalytics instance;

	public static GoogleUniversalAnalytics Instance
	{
		get { return instance ?? (instance = new GoogleUniversalAnalytics()); }
	}

	public bool analyticsDisabled;

	/// <summary>Always true: hits go to the cache file, which is this stand-in's way of sending.</summary>
	public bool internetReachable
	{
		get { return true; }
	}

	private string trackingID;
	private string clientID;
	private string appName;
	private string appVersion;
	private string offlineCacheFilePath;
	private StreamWriter cacheFile;

	/// <summary>The fields of the hit being built, null when none is.</summary>
	private List<KeyValuePair<string, string>> hit;

	/// <summary>
	/// The owner and useHTTPS arguments are ignored in this stub, which writes each hit to the
	/// cache file, unlike a real Measurement Protocol client, which sends hits over HTTP or HTTPS.
	/// </summary>
	public void initialize(MonoBehaviour owner, string trackingID, string clientID, string appName, string appVersion, bool useHTTPS, string offlineCacheFilePath)
	{
		this.trackingID = trackingID;
		this.clientID = clientID;
		this.appName = appName;
		this.appVersion = appVersion;
		this.offlineCacheFilePath = offlineCacheFilePath;
		Engine.Print("[GoogleAnalytics] initialised " + trackingID + " for client " + clientID);
	}

	public void beginHit(HitType hitType)
	{
		hit = new List<KeyValuePair<string, string>>();
		add("v", "1");
		add("tid", trackingID);
		add("cid", clientID);
		add("t", hitType.ToString().ToLowerInvariant());
		add("an", appName);
		add("av", appVersion);
	}

	public void addEventCategory(string category) { add("ec", category); }
	public void addEventAction(string action) { add("ea", action); }
	public void addEventLabel(string label) { add("el", label); }
	public void addEventValue(int value) { add("ev", value.ToString(CultureInfo.InvariantCulture)); }
	public void addNonInteractionHit() { add("ni", "1"); }

	public void cancelHit()
	{
		hit = null;
	}

	public void sendHit()
	{
		List<KeyValuePair<string, string>> fields = hit;
		hit = null;
		if (fields == null || analyticsDisabled) return;

		List<string> pairs = new List<string>();
		List<string> shown = new List<string>();
		foreach (KeyValuePair<string, string> field in fields)
		{
			pairs.Add(Uri.EscapeDataString(field.Key) + "=" + Uri.EscapeDataString(field.Value));
			if (field.Key != "v" && field.Key != "tid" && field.Key != "cid" && field.Key != "an" && field.Key != "av")
				shown.Add(field.Key + "=" + field.Value.Replace('\n', ' '));
		}
		if (!string.IsNullOrEmpty(offlineCacheFilePath))
		{
			if (cacheFile == null) cacheFile = new StreamWriter(new FileStream(offlineCacheFilePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite)) { AutoFlush = true };
			cacheFile.WriteLine(string.Join("&", pairs));
		}
		string line = string.Join(" ", shown);
		Engine.Print("[GoogleAnalytics] hit " + (line.Length > 120 ? line.Substring(0, 120) + "..." : line));
	}

	public void sendExceptionHit(string description, bool isFatal)
	{
		beginHit(HitType.Exception);
		add("exd", description);
		add("exf", isFatal ? "1" : "0");
		sendHit();
	}

	public void sendAppScreenHit(string screenName)
	{
		beginHit(HitType.Screenview);
		add("cd", screenName);
		sendHit();
	}

	public void sendEventHit(string eventCategory, string eventAction, string eventLabel, int eventValue)
	{
		beginHit(HitType.Event);
		add("ec", eventCategory);
		add("ea", eventAction);
		if (eventLabel != null) add("el", eventLabel);
		if (eventValue >= 0) add("ev", eventValue.ToString(CultureInfo.InvariantCulture));
		sendHit();
	}

	public void sendTransactionHit(string transactionID, string affiliation, double revenue, double shipping, double tax, string currencyCode)
	{
		beginHit(HitType.Transaction);
		add("ti", transactionID);
		add("ta", affiliation);
		add("tr", revenue.ToString(CultureInfo.InvariantCulture));
		add("ts", shipping.ToString(CultureInfo.InvariantCulture));
		add("tt", tax.ToString(CultureInfo.InvariantCulture));
		add("cu", currencyCode);
		sendHit();
	}

	public void closeOfflineCacheFile()
	{
		if (cacheFile != null)
		{
			cacheFile.Dispose();
			cacheFile = null;
		}
	}

	/// <summary>Adds a field to the hit being built; a null value is left out.</summary>
	private void add(string key, string value)
	{
		if (hit != null && value != null) hit.Add(new KeyValuePair<string, string>(key, value));
	}

	internal static void ResetState()
	{
		if (instance != null) instance.closeOfflineCacheFile();
		instance = null;
	}
}
