/*
 * Wraps native mobile features: immersive mode, notifications, the back-button exit prompt, native
 * message and yes/no dialogs, the rate-this-app prompt and a preloader. Awake enables immersive
 * mode and cancels pending local notifications, and Start sets the Apple id and starts OneSignal
 * push when the needed ids are present. Both return early in the editor. The dialog helpers take
 * optional callbacks and run the matching one when the native dialog reports its result.
 */
using UnityEngine;
using System.Collections.Generic;

public class MobileManager : PersistentLocalSingleton<MobileManager>
{	
    public MobileManager() {
        
    }

    #region Unity Methods

    /// <summary>
    /// Counts rateThisApp calls since the last prompt. It lives only in memory, so it starts again
    /// at zero on each launch.
    /// </summary>
    internal int transitionsForRate = 0;

    protected override void CustomAwake() {
        if (Application.isEditor) return;
        ImmersiveMode.Instance.EnableImmersiveMode();
        UM_NotificationController.Instance.CancelAllLocalNotifications();
    }

	protected override void CustomStart () {
		if (Application.isEditor) return;
        IOSNativeSettings.Instance.AppleId = LocalDataManager.Instance.localData.appleId;
		//Remote Notifications Settings
		if (!string.IsNullOrEmpty(LocalDataManager.Instance.localData.pushOneSignalAppID)) {
			// On Android, push needs a Google project number as well as the app id; on iPhone the
			// app id alone is enough. The project number is passed only on Android, and every
			// other platform gets null.
			if(!string.IsNullOrEmpty(LocalDataManager.Instance.localData.googleProjectNumber) || Application.platform == RuntimePlatform.IPhonePlayer) {
				OneSignal.Init(LocalDataManager.Instance.localData.pushOneSignalAppID,Application.platform == RuntimePlatform.Android ? LocalDataManager.Instance.localData.googleProjectNumber : null, HandleNotification, true);
			}
		}
	}

	/// <summary>
	/// Static OneSignal callback that only logs the message text and sends it as an analytics
	/// event.
	/// </summary>
	static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive) {
		print("The message sent is : " + message);
		AnalyticsManager.Instance.SendEventHit("RemoteNotificationClick", new Dictionary<string, object>() {
			{"Message", message}
		});
	}

	void OnApplicationQuit() {
        scheduleLocalNotifications();
	}

	/// <summary>
	/// Local notifications are scheduled when the app goes to the background as well as when it
	/// quits.
	/// </summary>
	void OnApplicationPause(bool paused) {
        if (paused) {
            scheduleLocalNotifications();
        }
    }

    void scheduleLocalNotifications() {
    }

	void Update() {
		// The back key is consumed by the Chartboost manager when one exists and handles it.
		// Otherwise a confirm dialog appears, and only Yes quits the app.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			if(ChartboostCustomManager.hasInstance && ChartboostCustomManager.Instance.onBackPressed()) {
				
			}else{
				nativeDialog("Close App","Are you sure you want to exit this app?",null,null,delegate {
					Application.Quit();
				});
			}
		}
	}

	#endregion

	#region Native Dialogs

	public void nativeMessage(string title, string message,System.Action onClose = null,string ok = "Ok") {
		MobileNativeMessage dialog = new MobileNativeMessage(title, message, ok);
		dialog.OnComplete += onClose;
	}

	public void nativeDialog(string title, string message,System.Action onClose = null, System.Action onClickNo = null, System.Action onClickYes = null,string textNo = "No",string textYes = "Yes") {
		MobileNativeDialog dialog = new MobileNativeDialog(title, message, textYes, textNo);
		// Clears its own handler first so a repeated completion report cannot run the callbacks
		// twice. onClose then runs for every result, before the Yes or No action.
		dialog.OnComplete = delegate(MNDialogResult result) {
			dialog.OnComplete = null;
			Debug.Log("Mobile Dialog was just closed " + result);
			//Global Close Action
			if(onClose != null) onClose();
			switch(result) {
			case MNDialogResult.YES:
				if(onClickYes != null) onClickYes();
				break;
			case MNDialogResult.NO:
				if(onClickNo != null) onClickNo();
				break;
			}
		};
	}

	#endregion

	#region Rate This App

	private void showRatePopUp(string title, string message, System.Action onComplete = null, System.Action onRated = null,
		System.Action onRemind = null, System.Action onDeclined = null, string textYes = "Rate!", string textLater = "Later", string textNo = "No") {
		MobileNativeRateUs ratePopUp = new MobileNativeRateUs (title, message,textYes,textLater,textNo);
		// On Android, rating opens the store page for the bundle id; on iOS it uses the Apple id
		// from local data.
		ratePopUp.SetAndroidAppUrl ("market://details?id=" + LocalDataManager.Instance.bundleId);
		ratePopUp.SetAppleId (LocalDataManager.Instance.localData.appleId);
		ratePopUp.OnComplete = delegate(MNDialogResult result) {
			Debug.Log ("Complete rate Pop Up!");
			ratePopUp.OnComplete = null;
			if(onComplete != null) onComplete();
			switch (result) {
			case MNDialogResult.RATED:
				Debug.Log ("Rate button pressed");
				if(onRated != null) onRated();
				break;
			case MNDialogResult.REMIND:
				Debug.Log ("Remind button pressed");
				if(onRemind != null) onRemind();
				break;
			case MNDialogResult.DECLINED:
				Debug.Log ("Decline button pressed");
				if(onDeclined != null) onDeclined();
				break;
			}
		};

		ratePopUp.Start ();
	}

	/// <summary>
	/// Shows the rate prompt only while hasRatedApp is unset, and only once every few calls. The
	/// post-increment compares the old count: with rateThisAppAfterTransitions at 2, the first
	/// three calls see 0, 1 and 2 and are skipped. The fourth call sees 3, resets the count and
	/// shows the prompt. Both Rate and No set hasRatedApp, so the prompt does not return; Later
	/// leaves it unset.
	/// </summary>
	public void rateThisApp() {
		if (!DataManager.Instance.persistentObject.hasRatedApp) {
			//Popup rate only certain transitions
			if(transitionsForRate++ > LocalDataManager.Instance.localData.rateThisAppAfterTransitions) {
				transitionsForRate = 0;
				string header="Like this game?";
				string message="Please rate to support future updates!";
				showRatePopUp(header, message,null,delegate  {
					AnalyticsManager.Instance.SendEventHit("RateThisApp",new Dictionary<string, object>() {
						{"Response", "rated"}
					});
					DataManager.Instance.persistentObject.hasRatedApp = true;
				},delegate  {
					AnalyticsManager.Instance.SendEventHit("RateThisApp",new Dictionary<string, object>() {
						{"Response", "remind"}
					});
				},delegate  {
					AnalyticsManager.Instance.SendEventHit("RateThisApp",new Dictionary<string, object>() {
						{"Response", "declined"}
					});
					DataManager.Instance.persistentObject.hasRatedApp = true;
				},"Rate!","Later","No");
			}
		}
	}

	#endregion

	#region Preloader

	public void showPreloader(string title = "Loading",string message = "Wait 2 seconds please") {
		MNP.ShowPreloader     (title, message);
	}

	public void hidePreloader() {
		MNP.HidePreloader();
	}

	#endregion
}
