// Stands in for the native pop-up and device plug-in, as MobileManager calls it: MobileNativeMessage,
// MobileNativeDialog, MobileNativeRateUs (MNDialogResult), the MNP preloader, ImmersiveMode,
// UM_NotificationController and IOSNativeSettings. A pop-up prints its title, text and buttons and stays
// open until the typed `answer` (SdkConsole.Answer); the device calls print what they are given.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum MNDialogResult { YES, NO, RATED, REMIND, DECLINED }

public class MobileNativeMessage
{
	public Action OnComplete;

	public MobileNativeMessage(string title, string message, string ok)
	{
		NativePopups.Show("Message", title, message, new[] { ok }, word => () => {
			if (OnComplete != null) OnComplete();
		});
	}
}

public class MobileNativeDialog
{
	public Action<MNDialogResult> OnComplete;

	public MobileNativeDialog(string title, string message, string yes, string no)
	{
		NativePopups.Show("Dialog", title, message, new[] { yes, no }, word => {
			if (word != "yes" && word != "no") return null;
			MNDialogResult result = word == "yes" ? MNDialogResult.YES : MNDialogResult.NO;
			return () => { if (OnComplete != null) OnComplete(result); };
		});
	}
}

public class MobileNativeRateUs
{
	public Action<MNDialogResult> OnComplete;

	private readonly string title;
	private readonly string message;
	private readonly string[] buttons;
	private string androidAppUrl;
	private string appleId;

	public MobileNativeRateUs(string title, string message, string yes, string later, string no)
	{
		this.title = title;
		this.message = message;
		buttons = new[] { yes, later, no };
	}

	public void SetAndroidAppUrl(string url)
	{
		androidAppUrl = url;
	}

	public void SetAppleId(string id)
	{
		appleId = id;
	}

	public void Start()
	{
		NativePopups.Show("Rate", title, message, buttons, word => {
			MNDialogResult result;
			if (word == "rated") result = MNDialogResult.RATED;
			else if (word == "remind") result = MNDialogResult.REMIND;
			else if (word == "declined") result = MNDialogResult.DECLINED;
			else return null;
			return () => {
				// Rating takes the player to the app's store page.
				if (result == MNDialogResult.RATED)
				{
					if (Application.platform == RuntimePlatform.IPhonePlayer) Application.OpenURL("itms-apps://itunes.apple.com/app/id" + appleId);
					else Application.OpenURL(androidAppUrl);
				}
				if (OnComplete != null) OnComplete(result);
			};
		});
	}
}

/// <summary>The pop-ups on screen, newest last; the console answers the newest.</summary>
internal static class NativePopups
{
	private class Popup
	{
		public string description;
		// The action that closes the pop-up with this answer word, null if the word is not one of its answers.
		public Func<string, Action> answer;
	}

	private static readonly List<Popup> open = new List<Popup>();

	internal static void Show(string kind, string title, string message, string[] buttons, Func<string, Action> answer)
	{
		Popup popup = new Popup { description = kind + " \"" + title + "\": " + message + " [" + string.Join("] [", buttons) + "]", answer = answer };
		open.Add(popup);
		Engine.Print("[NativePopup] " + popup.description);
	}

	internal static string Top
	{
		get { return open.Count == 0 ? null : open[open.Count - 1].description; }
	}

	internal static bool Answer(string word)
	{
		if (open.Count == 0 || word == null) return false;
		Popup popup = open[open.Count - 1];
		Action complete = popup.answer(word.Trim().ToLowerInvariant());
		if (complete == null) return false;
		open.Remove(popup);
		Engine.Print("[NativePopup] answered " + word + ": " + popup.description);
		complete();
		return true;
	}

	internal static void ResetState()
	{
		open.Clear();
	}
}

public static class MNP
{
	public static void ShowPreloader(string title, string message)
	{
		Engine.Print("[NativePopup] preloader shown: " + title + " - " + message);
	}

	public static void HidePreloader()
	{
		Engine.Print("[NativePopup] preloader hidden");
	}
}

public class ImmersiveMode : SA_Singleton<ImmersiveMode>
{
	public void EnableImmersiveMode()
	{
		Engine.Print("[Device] immersive mode on");
	}
}

public class UM_NotificationController : SA_Singleton<UM_NotificationController>
{
	public void CancelAllLocalNotifications()
	{
		// Nothing schedules local notifications, so there is nothing to drop.
		Engine.Print("[Device] local notifications cancelled");
	}
}

public class IOSNativeSettings : SA_Singleton<IOSNativeSettings>
{
	private string appleId;

	public string AppleId
	{
		get { return appleId; }
		set
		{
			appleId = value;
			Engine.Print("[Device] Apple id " + value);
		}
	}
}
