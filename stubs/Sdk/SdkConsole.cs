// Not an SDK: the console side of the SDK stand-ins in this folder. Engine's `answer`, `push` and `show`
// commands reach the native dialogs and OneSignal through it, and Engine calls Reset on every new start.
using System;
using System.Collections.Generic;

public static class SdkConsole
{
	/// <summary>Answers the native dialog on top (yes/no/rated/remind/declined; a message takes any word).
	/// False when no dialog is open or the word is not one of its answers.</summary>
	public static bool Answer(string word)
	{
		return NativePopups.Answer(word);
	}

	/// <summary>The player opens a push notification. False when OneSignal was never initialised.</summary>
	public static bool Push(string message)
	{
		return OneSignal.Open(message);
	}

	/// <summary>One line for the dialog on top (title, text, buttons), null if none is open.</summary>
	public static string OpenDialog
	{
		get { return NativePopups.Top; }
	}

	/// <summary>Clears the static state of every SDK stand-in.</summary>
	public static void Reset()
	{
		Singletons.Clear();
		NativePopups.ResetState();
		OneSignal.ResetState();
		UM_InAppPurchaseManager.ResetState();
		GoogleUniversalAnalytics.ResetState();
		AudioController.ResetState();
		AATKitBinding.ResetState();
		ChartboostSDK.Chartboost.ResetState();
		UnityEngine.Advertisements.Advertisement.ResetState();
	}

	/// <summary>The instances of SA_Singleton, by type.</summary>
	internal static readonly Dictionary<Type, object> Singletons = new Dictionary<Type, object>();
}
