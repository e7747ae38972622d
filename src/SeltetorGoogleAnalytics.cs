/*
 * Sends game analytics through GoogleUniversalAnalytics. CustomStart chooses the tracking ID,
 * loads or creates a client ID, and initializes the tracker with an offline cache file. It then
 * applies any stored opt-out, sends a one-time batch of device events, and subscribes to Unity's
 * log so errors become exception hits. The remaining public methods forward screens, events and
 * transactions to the tracker that CustomStart assigns, so they need it to have run. OnDisable
 * closes the cache file and unsubscribes.
 */
using System;
using UnityEngine;

public class SeltetorGoogleAnalytics : PersistentLocalSingleton<SeltetorGoogleAnalytics>
{
    GoogleUniversalAnalytics gua;

    const bool useHTTPS = false;
    
    const bool sendSystemInfo = true;
    const bool sendExceptions = true;
    
    string trackingIDWeb = "UA-WEB-TRACKING-ID";
    string trackingIDTest = "UA-TEST-TRACKING-ID";
    
    const string disableAnalyticsByUserOptOutPrefKey = "GoogleUniversalAnalytics_optOut";
    const string offlineCacheFileName = "GUA-offline-queue.dat";

    /// <summary>
    /// The last reported error's text and stack trace, kept so an identical error repeated back to
    /// back is sent once.
    /// </summary>
    string prevExceptionLogString = string.Empty;
    string prevExceptionStrackTrace = string.Empty;

    static int getPOSIXTime()
    {
        // Whole seconds since the Unix epoch, taken from UtcNow and truncated to int.
        return (int)(DateTime.UtcNow - (new DateTime(1970, 1, 1))).TotalSeconds;
    }

    /// <summary>
    /// Applies the choice to the live tracker when there is one, and stores 1 or 0 so CustomStart
    /// can restore it on the next launch.
    /// </summary>
    public void setPlayerPref_disableAnalyticsByUserOptOut(bool analyticsDisabled)
    {
        if (gua != null)
        {
            gua.analyticsDisabled = analyticsDisabled;
        }
        PlayerPrefs.SetInt(disableAnalyticsByUserOptOutPrefKey, analyticsDisabled ? 1 : 0);
        PlayerPrefs.Save();
    }

    protected override void CustomStart()
    {
        // tracking ID
        string trackingID = LocalDataManager.Instance.localData.googleAnalyticsId;
        // sobreescrever a variável trackingID em modo desenvolver (não faz sentido ver relatórios das pessoas mexendo no jogo)
        if (UnityEngine.Debug.isDebugBuild || UnityEngine.Application.isEditor)
        {
            trackingID = trackingIDTest;
        }

        // Checked after the debug test, so a non-mobile platform uses the web ID even in a debug
        // build or the editor.
        if (!GameManager.isMobilePlatform)
        {
            trackingID = trackingIDWeb;
        }

        // user ID
        string clientID = string.Empty;
        if (PlayerPrefs.HasKey("GoogleUniversalAnalytics_clientID"))
        {
            clientID = PlayerPrefs.GetString("GoogleUniversalAnalytics_clientID");
        }
        // A stored ID shorter than 8 characters is replaced. The new one is 24 hex digits: the
        // time as 8 upper-case digits, a random int as 8 lower-case ones, and an XOR of four
        // device-string hashes as 8 upper-case ones, where a negative hash such as -1 prints as
        // FFFFFFFF.
        if (clientID.Length < 8 || !PlayerPrefs.HasKey("GoogleUniversalAnalytics_clientID"))
        {
            // gen a random "UUID"
            int sysInfoHash = SystemInfo.graphicsDeviceName.GetHashCode() ^ SystemInfo.graphicsDeviceVersion.GetHashCode() ^ SystemInfo.operatingSystem.GetHashCode() ^ SystemInfo.processorType.GetHashCode();
            clientID = getPOSIXTime().ToString("X8") + UnityEngine.Random.Range(0, int.MaxValue).ToString("x8") + sysInfoHash.ToString("X8");
            // Saved at once so later launches reuse the same client ID.
            PlayerPrefs.SetString("GoogleUniversalAnalytics_clientID", clientID);
            PlayerPrefs.Save();
        }

        // cache file path
        string cacheFilePath = string.Empty;
        if (!string.IsNullOrEmpty(offlineCacheFileName))
        {
            cacheFilePath = Application.persistentDataPath + '/' + offlineCacheFileName;
        }
        
        // game parametrs
        if (gua == null)
        {
            gua = GoogleUniversalAnalytics.Instance;
        }
        
        // vars for game reports
        string bundleId = LocalDataManager.Instance.bundleId; // "App.Brand.Title"
        string bundleVersion = LocalDataManager.Instance.bundleVersion; // "major.minor.bugfix"
        
        // Runs before the stored opt-out below, so a saved choice takes precedence over the
        // tracker's state after initialize.
        gua.initialize(this, trackingID, clientID, bundleId, bundleVersion, useHTTPS, cacheFilePath);
        
        // only call below if user accept the GDPR Terms of Service otherwise google will know the user is here eventhough app is not initialized.
        if (PlayerPrefs.HasKey(disableAnalyticsByUserOptOutPrefKey))
        {
            // Only a saved non-zero value disables; with no saved key the tracker keeps its
            // current setting.
            gua.analyticsDisabled = PlayerPrefs.GetInt(disableAnalyticsByUserOptOutPrefKey, 0) != 0;
        }

        if (!gua.analyticsDisabled)
        {
		    // get PlayerPrefKey key (string) used to store the "already sent System Info flag"
		    string prefKeySentSysInfoHit = "GoogleUniversalAnalytics_" + bundleId + " System Info";
            
		    // Sent once per bundle ID: the key is written only after the batch below, and the
		    // batch is skipped when the tracker reports no internet, so it is tried again on a
		    // later launch.
		    if (gua.internetReachable && !PlayerPrefs.HasKey(prefKeySentSysInfoHit))
            {		    
                string SYS_INFO_TAG = bundleId + " System Info";

				// A value of -1 means the event carries only its label, since sendSystemInfoEvent
				// adds only values of zero or more.
				sendSystemInfoEvent(SYS_INFO_TAG, "ScreenResolution", string.Empty + Screen.currentResolution.width + "x" + Screen.currentResolution.height, -1);
				sendSystemInfoEvent(SYS_INFO_TAG, "ViewportSize", string.Empty + Screen.width + "x" + Screen.height, -1);
				sendSystemInfoEvent(SYS_INFO_TAG, "ScreenDPI", ((int)Screen.dpi).ToString(), (int)Screen.dpi);
				
				sendSystemInfoEvent(SYS_INFO_TAG, "OperatingSystem", SystemInfo.operatingSystem, -1);
                sendSystemInfoEvent(SYS_INFO_TAG, "ProcessorType", SystemInfo.processorType, -1);
                sendSystemInfoEvent(SYS_INFO_TAG, "ProcessorCount", SystemInfo.processorCount.ToString(), SystemInfo.processorCount);
                // Sizes are rounded down to coarser steps by integer division, e.g. 3000 MB of
                // memory reports 2944, which is 23 × 128, while the exact size goes in the event
                // value; graphics memory uses steps of 16 and texture size steps of 512.
                sendSystemInfoEvent(SYS_INFO_TAG, "SystemMemorySize", ((128 * (SystemInfo.systemMemorySize / 128)).ToString()), SystemInfo.systemMemorySize);
                sendSystemInfoEvent(SYS_INFO_TAG, "GraphicsMemorySize", (16 * (SystemInfo.graphicsMemorySize / 16)).ToString(), SystemInfo.graphicsMemorySize);
                sendSystemInfoEvent(SYS_INFO_TAG, "GraphicsDeviceName", SystemInfo.graphicsDeviceName, -1);
                sendSystemInfoEvent(SYS_INFO_TAG, "GraphicsDeviceVendor", SystemInfo.graphicsDeviceVendor, -1);
                sendSystemInfoEvent(SYS_INFO_TAG, "GraphicsDeviceID", SystemInfo.graphicsDeviceID.ToString(), SystemInfo.graphicsDeviceID);
                sendSystemInfoEvent(SYS_INFO_TAG, "GraphicsDeviceVendorID", SystemInfo.graphicsDeviceVendorID.ToString(), SystemInfo.graphicsDeviceVendorID);
                sendSystemInfoEvent(SYS_INFO_TAG, "GraphicsDeviceVersion", SystemInfo.graphicsDeviceVersion, -1);
                sendSystemInfoEvent(SYS_INFO_TAG, "GraphicsShaderLevel", SystemInfo.graphicsShaderLevel.ToString(), SystemInfo.graphicsShaderLevel);
                sendSystemInfoEvent(SYS_INFO_TAG, "GraphicsMultiThreaded", SystemInfo.graphicsMultiThreaded ? "yes" : "no", SystemInfo.graphicsMultiThreaded ? 1 : 0);
                sendSystemInfoEvent(SYS_INFO_TAG, "DeviceType", SystemInfo.deviceType.ToString(), -1);
                sendSystemInfoEvent(SYS_INFO_TAG, "MaxTextureSize", (512 * (SystemInfo.maxTextureSize / 512)).ToString(), SystemInfo.maxTextureSize);
                sendSystemInfoEvent(SYS_INFO_TAG, "Supports3DTextures", SystemInfo.supports3DTextures ? "yes" : "no", SystemInfo.supports3DTextures ? 1 : 0);
                sendSystemInfoEvent(SYS_INFO_TAG, "SupportsComputeShaders", SystemInfo.supportsComputeShaders ? "yes" : "no", SystemInfo.supportsComputeShaders ? 1 : 0);
                sendSystemInfoEvent(SYS_INFO_TAG, "SupportsInstancing", SystemInfo.supportsInstancing ? "yes" : "no", SystemInfo.supportsInstancing ? 1 : 0);
                sendSystemInfoEvent(SYS_INFO_TAG, "NpotSupport", SystemInfo.npotSupport.ToString(), -1);
                sendSystemInfoEvent(SYS_INFO_TAG, "SupportsShadows", SystemInfo.supportsShadows ? "yes" : "no", SystemInfo.supportsShadows ? 1 : 0);
                sendSystemInfoEvent(SYS_INFO_TAG, "SupportsRenderTextures", SystemInfo.supportsRenderTextures ? "yes" : "no", SystemInfo.supportsRenderTextures ? 1 : 0);
                sendSystemInfoEvent(SYS_INFO_TAG, "SupportedRenderTargetCount", SystemInfo.supportedRenderTargetCount.ToString(), SystemInfo.supportedRenderTargetCount);
                sendSystemInfoEvent(SYS_INFO_TAG, "DeviceModel", SystemInfo.deviceModel, -1);
                sendSystemInfoEvent(SYS_INFO_TAG, "SupportsAccelerometer", SystemInfo.supportsAccelerometer ? "yes" : "no", SystemInfo.supportsAccelerometer ? 1 : 0);
                sendSystemInfoEvent(SYS_INFO_TAG, "SupportsGyroscope", SystemInfo.supportsGyroscope ? "yes" : "no", SystemInfo.supportsGyroscope ? 1 : 0);
                sendSystemInfoEvent(SYS_INFO_TAG, "SupportsLocationService", SystemInfo.supportsLocationService ? "yes" : "no", SystemInfo.supportsLocationService ? 1 : 0);
                sendSystemInfoEvent(SYS_INFO_TAG, "SupportsVibration", SystemInfo.supportsVibration ? "yes" : "no", SystemInfo.supportsVibration ? 1 : 0);
                sendSystemInfoEvent(SYS_INFO_TAG, "SupportsImageEffects", SystemInfo.supportsImageEffects ? "yes" : "no", SystemInfo.supportsImageEffects ? 1 : 0);
				
                // Stores the send time as the flag's value; the check above tests only whether the
                // key exists.
                PlayerPrefs.SetInt(prefKeySentSysInfoHit, getPOSIXTime());
                PlayerPrefs.Save();
            }
        }

        // bind event notifier for exceptions logged on console (not via gua-methods, but normal C# exceptions or Debug.LogException())
        Application.logMessageReceived += this.Callback_HandleLog;
    }

    void Callback_HandleLog(string logString, string stackTrace, LogType type)
    {
        // Plain logs and warnings are ignored; errors are sent as non-fatal, and exceptions and
        // asserts as fatal.
        if (type == LogType.Log || type == LogType.Warning)
        {
            return;
        }

        if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert)
        {
            bool fatal = type != LogType.Error;

            gua.cancelHit(); // in case emulator is turned-off while sending, the current event/screen/exception hit wont get sent!
            
            // Sends only when the message or stack trace differs from the previous error, so an
            // error repeating in a loop produces one hit until something else is logged.
            if (!this.prevExceptionLogString.Equals(logString) || !this.prevExceptionStrackTrace.Equals(stackTrace))
            {
                gua.sendExceptionHit("(" + type + ")" + logString + ":\n" + stackTrace, fatal);
            }
            
            // Nulls are stored as empty strings so the Equals calls above are never made on null.
            this.prevExceptionLogString = logString ?? string.Empty; // if exception has a null logString
            this.prevExceptionStrackTrace = stackTrace ?? string.Empty;
        }
    }

    void OnDisable()
    {
        // Goes through Instance with a null check rather than gua, which is set only in
        // CustomStart.
        if (GoogleUniversalAnalytics.Instance != null)
        {
            GoogleUniversalAnalytics.Instance.closeOfflineCacheFile();
        }
        // Pairs with the subscription in CustomStart so a disabled object stops reporting errors.
        Application.logMessageReceived -= this.Callback_HandleLog;
    }

    public void changeScreen(string newScreenName)
    {
        gua.sendAppScreenHit(newScreenName);
    }

    /// <summary>
    /// Builds the event hit step by step so it can be marked non-interaction; a null label or
    /// negative value is left out, and nothing is sent while analytics is disabled.
    /// </summary>
    public void sendSystemInfoEvent(string eventCategory, string eventAction, string eventLabel = null, int eventValue = -1)
    {
        if (gua.analyticsDisabled)
        {
            return;
        }

        gua.beginHit(GoogleUniversalAnalytics.HitType.Event);
        gua.addEventCategory(eventCategory);
        gua.addEventAction(eventAction);
        if (eventLabel != null)
        {
            gua.addEventLabel(eventLabel);
        }
        if (eventValue >= 0)
        {
            gua.addEventValue(eventValue);
        }
        gua.addNonInteractionHit();
        gua.sendHit();
    }

    public void sendEventHit(string eventCategory, string eventAction, string eventLabel = null, int eventValue = -1)
    {
        gua.sendEventHit(eventCategory, eventAction, eventLabel, eventValue);
    }

    public void sendTransactionHit(string transactionID, string affiliation, double revenue, double shipping, double tax, string currencyCode)
    {
        gua.sendTransactionHit(transactionID, affiliation, revenue, shipping, tax, currencyCode);
    }
}
