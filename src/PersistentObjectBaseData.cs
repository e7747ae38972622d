/*
 * Serializable player save record holding currency, social and rating flags, the device
 * identifier, ad and audio settings, and a list of saved strings. initialize asks LocalDataManager
 * for its local data and, once the callback runs, sets coins and diamonds to the store's starting
 * amounts.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;
using System;

[System.Serializable]
public class PersistentObjectBaseData
{
    public int coins;
    public int diamonds;
    public bool analyticsUserType;
    public bool hasRatedApp;
    public bool hasLoginOnFacebook;
    public bool hasLikedOnFacebook;

    public string deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
    public bool isShowingAds = true;

    public float musicVolume = 1.0f;
    public float soundVolume = 1.0f;

    // here strings are saved
    public List<string> localDataStrings = new List<string>();
    
    
    public void initialize()
    {
        // coins and diamonds change only when this callback runs.
        LocalDataManager.Instance.getLocalData(delegate()
        {
            coins = LocalDataManager.Instance.localData.storeSettings.startCoins;
            diamonds = LocalDataManager.Instance.localData.storeSettings.startDiamonds;
        });
    }

}
