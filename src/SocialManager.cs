/*
 * Manages Facebook init and login through SPFacebook, plus share and like-page actions. Start
 * registers the plugin callbacks when a Facebook id is configured. It then logs in again for users
 * who logged in before, or only initializes for everyone else. Init and login each keep one
 * pending callback in a field, which runs at once if the plugin is already inited or logged in, or
 * later from the plugin's completion event. All Facebook work is skipped in the editor.
 */
using UnityEngine;
using System.Collections.Generic;

public class SocialManager : PersistentLocalSingleton<SocialManager>
{

	/// <summary>
	/// Each field holds only one pending callback, so a new request replaces an older one that has
	/// not run yet, and only the latest caller is notified.
	/// </summary>
	private System.Action onFacebookInit;
	private System.Action onFacebookLogin;

	private string CALNENIA_PAGE_ANDROID = "fb://page/100000000000000";
	private string CALNENIA_PAGE_IPHONE = "fb://profile/100000000000000";
	private string CALNENIA_PAGE_URL = "http://facebook.com/Calnenia/";

	#region Social Settings
	protected override void CustomStart () {
		//Return if in Editor
		if (Application.isEditor) return;
		if (!string.IsNullOrEmpty(LocalDataManager.Instance.localData.facebookId)) {
			SPFacebook.Instance.OnInitCompleteAction += OnPluginFacebookInit;
			SPFacebook.Instance.OnFocusChangedAction += OnFocusChanged;
			SPFacebook.Instance.OnAuthCompleteAction += OnPluginFacebookAuth;
			if(DataManager.Instance.persistentObject.hasLoginOnFacebook)
				facebookLogin();
			else
				facebookInit();
		}
	}

	#region Facebook Integration

	public void facebookInit(System.Action onComplete = null) {
		//Return if in Editor
		if (Application.isEditor) return;
		onFacebookInit = onComplete;
		if(SPFacebook.Instance.IsInited) {
			if(onFacebookInit != null) onFacebookInit();
			onFacebookInit = null;
		}else{
			SPFacebook.Instance.Init();
		}
	}

	public void facebookLogin(System.Action onComplete = null) {
		//Return if in Editor
		if (Application.isEditor) return;
		// Login runs inside the init callback, so Login is called only after the plugin reports it
		// is inited.
		facebookInit(delegate {
			onFacebookLogin = onComplete;
			if(SPFacebook.Instance.IsLoggedIn) {
				if(onFacebookLogin != null) onFacebookLogin();
				onFacebookLogin = null;
			}else{
				SPFacebook.Instance.Login();
			}
		});
	}
	
	private void OnPluginFacebookInit () {
		Debug.Log ("FB init finished");
		if(onFacebookInit != null) {
			onFacebookInit();
			onFacebookInit = null;
		}
	}

	/// <summary>
	/// A failed login only logs; the pending login callback stays stored and runs on a later
	/// successful login.
	/// </summary>
	private void OnPluginFacebookAuth (FBResult result) {
		if(SPFacebook.Instance.IsLoggedIn) {
			Debug.Log("user Login -> true");
			// Saved so the next launch logs in again from CustomStart.
			DataManager.Instance.persistentObject.hasLoginOnFacebook = true;
			if(onFacebookLogin != null) {
				onFacebookLogin();
				onFacebookLogin = null;
			}
		}else{
			Debug.Log("Failed to log in");
		}
	}
	#endregion

    private void OnFocusChanged(bool focus) {
        
    }
    #endregion
    #region Social Integrations
    public void shareOnTwitter() {
		// Tweet text: the app name, then a hashtag made from the short app name.
		string message = "Play this awesome game: " + LocalDataManager.Instance.appName + "   #" + LocalDataManager.Instance.shortAppName;
		SPShareUtility.TwitterShare (message);
	}
    #endregion
    #region UI Buttons Callbacks
    public void likePage() {
		// The editor and web player open the page URL directly. On Android and iPhone the page
		// opens in the Facebook app only after a login succeeds. Other platforms do nothing.
		if (Application.isEditor || Application.isWebPlayer) {
			Application.OpenURL (CALNENIA_PAGE_URL);
		} else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			AnalyticsManager.Instance.SendEventHit("SocialAction", new Dictionary<string, object>() {
				{"Action", "facebook_click"}
			});
			facebookLogin(delegate {
				AnalyticsManager.Instance.SendEventHit("SocialAction", new Dictionary<string, object>() {
					{"Action", "facebook_login"}
				});
				Application.OpenURL (Application.platform == RuntimePlatform.Android ? CALNENIA_PAGE_ANDROID : CALNENIA_PAGE_IPHONE);
			});

		}
	}
    #endregion
}
