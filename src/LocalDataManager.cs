/*
 * Persistent singleton that fills a LocalDataObject from six spreadsheet worksheets and lets other
 * code wait until that loading has finished. Start calls getData, which starts one request per
 * worksheet and parses each response into part of localData. Start then registers a completion
 * callback that marks the data as loaded and runs every queued listener. Callers use getLocalData
 * to be told when data is ready. mUpdate fetches again into a fresh object and calls only its own
 * callback, not the queued listeners.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SimpleJSON;

public class LocalDataManager : CustomUnitySingletonPersistent<LocalDataManager> {

	[HideInInspector]
	public List<string> localDataStrings;

	[HideInInspector]
	public LocalDataObject localData;

	const string settingsGeneralWorksheetName = "GeneralSettings";
	const string adCodesWorksheetName = "AdCodes";
	const string storeSettingsWorksheetName = "StoreSettings";
	const string localPricesWorksheetName = "LocalPrices";
	const string crossPromotionWorksheetName = "CrossPromotion";
	const string localizationWorksheetName = "Localization";

	const string globalSpreadsheetId = "YOUR_SPREADSHEET_ID";
	const string globalSpreadsheetPass = "YOUR_SPREADSHEET_PASSWORD";

	public string customSpreadsheetId = string.Empty;
	public string customSpreadsheetPass = string.Empty;

	public string companyName;
	public string appName;
	public string bundleId;
	public string bundleVersion;
	public int bundleVersionCode;
	public string shortAppName;
	public string bundleCompanyName;

	public SystemLanguage language { get { return Application.systemLanguage; } }
	public string languageISOString { get { return LanguageHelper.Get2LetterISOCodeFromSystemLanguage (); } }

	//RUNTIME VARS
	internal bool isDataLoaded;
	/// <summary>
	/// Listeners queued by getLocalData before loading completes; Start's completion callback
	/// invokes them once and then sets this to null, so each one runs at most once.
	/// </summary>
	internal Action endLoadedAction;

	/// <summary>
	/// Defers endLoad until loading completes, or runs it at once when isDataLoaded is already
	/// true.
	/// </summary>
	public void getLocalData (Action endLoad) {
		if (!isDataLoaded) {
			endLoadedAction += endLoad;
		} else {
			endLoad.Invoke ();
		}
	}

	protected override void Start () {
		getData ();
		// Registered after getData has started every request; this callback is the only place
		// isDataLoaded becomes true.
		GoogleSpreadsheetUtils.onEndLoadData (this, (GoogleSpreadsheetUtils.GetDataResult result) => {
			print (result.status);
			isDataLoaded = true;
			if (endLoadedAction != null)
				endLoadedAction.Invoke ();
			endLoadedAction = null;
		});
	}

	//PUBLIC------------------------------------------------------
	public void mUpdate (Action applyPrefab) {
		print ("Update ...");
		localDataStrings.Clear ();
		// getData replaces localData with a new object, so parsed results land in fresh data,
		// while isDataLoaded stays true and only applyPrefab is called afterwards.
		getData ();
		GoogleSpreadsheetUtils.onEndLoadData (this, (GoogleSpreadsheetUtils.GetDataResult result) => {
			print (result.status);
			applyPrefab.Invoke ();
		});
	}

	//PRIVATE------------------------------------------------------
	void getData () {
		// Each request gets its own slot: the first five calls use index++ and take 0 to 4, and
		// the localization call uses the final value 5 without incrementing.
		int index = 0;
		localData = new LocalDataObject();
		// general settings
		GoogleSpreadsheetUtils.getDataFromSpreadsheet (this, index++, settingsGeneralWorksheetName, customSpreadsheetId, customSpreadsheetPass, (GoogleSpreadsheetUtils.GetDataResult result) => {
			GoogleSpreadsheetUtils.parseGeneralSettings (localData, result.responseString);
		});
		// ads codes
		GoogleSpreadsheetUtils.getDataFromSpreadsheet (this, index++, adCodesWorksheetName, customSpreadsheetId, customSpreadsheetPass, (GoogleSpreadsheetUtils.GetDataResult result) => {
			GoogleSpreadsheetUtils.parseAdCodes (localData, result.responseString);
		});
		// store settings
		GoogleSpreadsheetUtils.getDataFromSpreadsheet (this, index++, storeSettingsWorksheetName, customSpreadsheetId, customSpreadsheetPass, (GoogleSpreadsheetUtils.GetDataResult result) => {
			GoogleSpreadsheetUtils.parseStoreSettings (localData.storeSettings, result.responseString);
		});
		// prices in local currency
		GoogleSpreadsheetUtils.getDataFromSpreadsheet (this, index++, localPricesWorksheetName, customSpreadsheetId, customSpreadsheetPass, (GoogleSpreadsheetUtils.GetDataResult result) => {
			GoogleSpreadsheetUtils.parseLocalPrices (ref localData.localItemsSettings.carSkinsPrices, result.responseString);
		});		
		// cross promotion
		GoogleSpreadsheetUtils.getDataFromSpreadsheet (this, index++, crossPromotionWorksheetName, globalSpreadsheetId, globalSpreadsheetPass, (GoogleSpreadsheetUtils.GetDataResult result) => {
			GoogleSpreadsheetUtils.parseArrayDataToList (ref localData.crossPromotion.thumbs, result.responseString);
		});		
		// localization
		GoogleSpreadsheetUtils.getDataFromSpreadsheet (this, index, localizationWorksheetName, globalSpreadsheetId, globalSpreadsheetPass, (GoogleSpreadsheetUtils.GetDataResult result) => {
			GoogleSpreadsheetUtils.parseArrayDataToDictionary (localData.localizationStrings, result.responseString);
		});
	}
}
