// Stands in for the OneSignal push SDK, as MobileManager calls it: Init keeps the handler, and the typed
// `push MESSAGE` (SdkConsole.Push) opens a notification with it.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class OneSignal
{
	private static Action<string, Dictionary<string, object>, bool> notificationHandler;

	public static void Init(string appId, string googleProjectNumber, Action<string, Dictionary<string, object>, bool> handler, bool register)
	{
		notificationHandler = handler;
		Engine.Print("[OneSignal] init app id " + appId + (googleProjectNumber != null ? ", project " + googleProjectNumber : ""));
	}

	/// <summary>The player opens a notification from outside the app; false before Init.</summary>
	internal static bool Open(string message)
	{
		if (notificationHandler == null) return false;
		Engine.Print("[OneSignal] notification opened: " + message);
		notificationHandler(message, new Dictionary<string, object>(), false);
		return true;
	}

	internal static void ResetState()
	{
		notificationHandler = null;
	}
}
