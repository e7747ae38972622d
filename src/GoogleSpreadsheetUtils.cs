/*
 * Fetches worksheet data as JSON from a web service and turns it into settings objects.
 * getDataFromSpreadsheet starts one coroutine per request; each request joins loadQueue and is
 * judged by checkLoadedWWW. A good response is stored in the persistent cache slot given by
 * indexString; otherwise cached or local strings are used. A GetDataResult then goes to the
 * callback. onEndLoadData waits for loadQueue to drain before its own callback. The parse methods
 * wrap the JSON array text under a field name so Json.NET can fill a ContainerDataCollection, then
 * map each row onto a target object.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Newtonsoft.Json;
using System;

public static class GoogleSpreadsheetUtils
{
    private const string webServiceUrl = "https://script.google.com/macros/s/YOUR_SCRIPT_ID/exec";

    /// <summary>
    /// Shared by every request: loadDataFromWWW adds to it, a timeout removes from it, and
    /// onEndLoad removes finished entries, so it holds only requests not yet collected by
    /// onEndLoad.
    /// </summary>
    public static readonly List<WWW> loadQueue = new List<WWW>();
    /// <summary>
    /// Seconds of unscaled time a request may run before loadDataFromWWW gives up on it.
    /// </summary>
    private static float maxWaitTime = 20f;

    public class GetDataResult
    {
        /// <summary>
        /// Defaults to SUCCESS, the first enum member, so a result never passed to checkLoadedWWW
        /// reads as success.
        /// </summary>
        public EndStatus status;
        public string responseString = string.Empty;

        public enum EndStatus
        {
            SUCCESS,
            ERROR,
        }
    }

    /// <summary>
    /// One worksheet row; Json.NET fills the fields matching the row's JSON keys, and absent ones
    /// stay empty strings.
    /// </summary>
    public class ContainerData
    {
        // used in all games...
        public string key = string.Empty; // db_key
        public string value = string.Empty;
        public string value1 = string.Empty;
        public string value2 = string.Empty;

        // Cross game promos
        public string name = string.Empty;
        public string thumb = string.Empty;
        public string googlePlay = string.Empty;
        public string iTunes = string.Empty;
    }

    [Serializable]
    public class ContainerDataCollection
    {
        public ContainerData[] container = new ContainerData[]{};
        /// <summary>
        /// Filled only by parseArrayDataToDictionary, which wraps rows under "dictionary" so each
        /// row stays a free-form map of column to cell.
        /// </summary>
        public Dictionary<string, string>[] dictionary = new Dictionary<string, string>[]{};
    }

    /// <summary>
    /// Sets result and returns true only on success. A request still running, one with an error, a
    /// body that starts with an HTML doctype, or the exact JSON string for a wrong password all
    /// count as errors. Only success copies the text into responseString, so on error the previous
    /// value is kept.
    /// </summary>
    private static bool checkLoadedWWW(GetDataResult result, WWW www, float elapsedTime)
    {
        if (www.isDone == false || !string.IsNullOrEmpty(www.error) || www.text.IndexOf("<!DOCTYPE html>", StringComparison.Ordinal) == 0)
        {
            result.status = GetDataResult.EndStatus.ERROR;
            Debug.Log("Connection error after" + elapsedTime + "seconds: " + www.error);
        }
        else if (www.text == "\"Incorrect Password.\"")
        {
            result.status = GetDataResult.EndStatus.ERROR;
            Debug.Log("Connection error: Incorrect Password.");
        }
        else
        {
            result.status = GetDataResult.EndStatus.SUCCESS;
            result.responseString = www.text;
        }
        
        return (result.status == GetDataResult.EndStatus.SUCCESS);
    }

    public static void parseGeneralSettings(object mObject, string arrayData)
    {
        if (!string.IsNullOrEmpty(arrayData))
        {
            try
            {
                // The service returns a bare JSON array; wrapping it, e.g.
                // [{"key":"a","value":"1"}] becomes {"container":[...]}, lets PopulateObject fill
                // the container field, and that row then sets field a of mObject to "1".
                arrayData = "{\"container\":" + arrayData + "}";
                ContainerDataCollection dataCollection = new ContainerDataCollection();
                JsonConvert.PopulateObject(arrayData, dataCollection); // provide the object you need to contain the serialized messages
                foreach (ContainerData containerData in dataCollection.container)
                {
                    Utils.SetField(mObject, containerData.key, containerData.value);
                }
            }
            catch
            {
                // Any exception, from the JSON or from Utils.SetField, ends the loop here; fields
                // set by earlier rows stay set.
                Debug.Log("Data error: could not parse retrieved data as json.");
            }
        }
        else
        {
            Debug.Log("Null string data");
        }
    }

    public static void parseAdCodes(object mObject, string arrayData)
    {
        if (!string.IsNullOrEmpty(arrayData))
        {
            try
            {
                arrayData = "{\"container\":" + arrayData + "}";
                ContainerDataCollection dataCollection = new ContainerDataCollection();
                JsonConvert.PopulateObject(arrayData, dataCollection); // provide the object you need to contain the serialized messages
                foreach (ContainerData containerData in dataCollection.container)
                {
                    // Each row's key names the field, and its value1 and value2 form the AdCode
                    // stored there; the value column is not used.
                    Utils.SetField(mObject, containerData.key, new LocalDataObject.AdCode()
                        {
                            value1 = containerData.value1,
                            value2 = containerData.value2
                        });
                }
            }
            catch
            {
                Debug.Log("Data error: could not parse retrieved data as json.");
            }
        }
        else
        {
            Debug.Log("Null string data");
        }
    }

    public static void parseStoreSettings(LocalDataObject.StoreSettings storeSettings, string arrayData)
    {
        if (!string.IsNullOrEmpty(arrayData))
        {
            try
            {
                arrayData = "{\"container\":" + arrayData + "}";
                ContainerDataCollection dataCollection = new ContainerDataCollection();
                JsonConvert.PopulateObject(arrayData, dataCollection); // provide the object you need to contain the serialized messages
                List<LocalDataObject.StoreSettings.GameCurrency> diamondPacks = new List<LocalDataObject.StoreSettings.GameCurrency>();
                List<LocalDataObject.StoreSettings.GameCurrency> coinPacks = new List<LocalDataObject.StoreSettings.GameCurrency>();
                // Rows keyed diamondPacks or coinPacks become packs with value1 as skuIndex and
                // value2 as amount; any other key sets that field from value1.
                for (int i = 0; i < dataCollection.container.Length; i++)
                {
                    if (dataCollection.container[i].key == "diamondPacks")
                    {
                        diamondPacks.Add(new LocalDataObject.StoreSettings.GameCurrency()
                            {
                                skuIndex = int.Parse(dataCollection.container[i].value1),
                                value = int.Parse(dataCollection.container[i].value2),
                            });
                    }
                    else if (dataCollection.container[i].key == "coinPacks")
                    {
                        coinPacks.Add(new LocalDataObject.StoreSettings.GameCurrency()
                            {
                                skuIndex = int.Parse(dataCollection.container[i].value1),
                                value = int.Parse(dataCollection.container[i].value2),
                            });
                    }
                    else
                    {
                        Utils.SetField(storeSettings, dataCollection.container[i].key, dataCollection.container[i].value1);
                    }
                }
                // Reached only if every row parsed, so a bad number keeps the old pack arrays
                // while fields set by earlier rows stay changed. Two diamondPacks rows ("0","100")
                // and ("1","550") give diamondPacks of length 2 in row order.
                storeSettings.diamondPacks = diamondPacks.ToArray();
                storeSettings.coinPacks = coinPacks.ToArray();
            }
            catch
            {
                Debug.Log("Data error: could not parse retrieved data as json.");
            }
        }
        else
        {
            Debug.Log("Null string data");
        }
    }

    /// <summary>
    /// The ref array is replaced only when every row parses, as the store packs are.
    /// </summary>
    public static void parseLocalPrices(ref LocalDataObject.LocalItemsSettings.ItemPrices[] array, string arrayData)
    {
        if (!string.IsNullOrEmpty(arrayData))
        {
            try
            {
                arrayData = "{\"container\":" + arrayData + "}";
                ContainerDataCollection dataCollection = new ContainerDataCollection();
                JsonConvert.PopulateObject(arrayData, dataCollection); // provide the object you need to contain the serialized messages
                LocalDataObject.LocalItemsSettings.ItemPrices[] prices = new LocalDataObject.LocalItemsSettings.ItemPrices[dataCollection.container.Length];
                for (int i = 0; i < dataCollection.container.Length; i++)
                {
                    // The key becomes the item name, value1 the coin price and value2 the diamond
                    // price; int.Parse throws on an empty or non-numeric cell.
                    prices[i] = new LocalDataObject.LocalItemsSettings.ItemPrices()
                    {
                        name = dataCollection.container[i].key,
                        priceCoins = int.Parse(dataCollection.container[i].value1),
                        priceDiamonds = int.Parse(dataCollection.container[i].value2)
                    };
                }
                array = prices;
            }
            catch
            {
                Debug.Log("Data error: could not parse retrieved data as json.");
            }
        }
        else
        {
            Debug.Log("Null string data");
        }
    }

    public static void parseArrayDataToList(ref LocalDataObject.CrossPromotionSettings.GameThumb[] array, string arrayData)
    {
        if (!string.IsNullOrEmpty(arrayData))
        {
            try
            {
                arrayData = "{\"container\":" + arrayData + "}";
                ContainerDataCollection dataCollection = new ContainerDataCollection();
                JsonConvert.PopulateObject(arrayData, dataCollection); // provide the object you need to contain the serialized messages
                // The ref array is replaced before its rows are built, with one slot per parsed
                // row.
                array = new LocalDataObject.CrossPromotionSettings.GameThumb[dataCollection.container.Length];
                for (int i = 0; i < dataCollection.container.Length; i++)
                {
                    // Rows use the promo columns name, thumb, googlePlay and iTunes; the key and
                    // value columns are ignored here.
                    array[i] = new LocalDataObject.CrossPromotionSettings.GameThumb()
                        {
                        name = dataCollection.container[i].name,
                        thumb = dataCollection.container[i].thumb,
                        link = new LocalDataObject.ExternalLink()
                        {
                            googlePlay = dataCollection.container[i].googlePlay,
                            iTunes = dataCollection.container[i].iTunes
                        }
                    };
                }
            }
            catch
            {
                Debug.Log("Data error: could not parse retrieved data as json.");
            }
        }
        else
        {
            Debug.Log("Null string data");
        }
    }

    /// <summary>
    /// Builds a column to (row key to cell) table: row 0 {"Key":"Key","en":"en","fr":"fr"} then row
    /// 1 {"Key":"hello","en":"Hello","fr":"Bonjour"} gives dictionary["en"]["hello"] = "Hello". The
    /// outer dictionary is not cleared, so columns absent from this call's row 0 keep earlier
    /// contents.
    /// </summary>
    public static void parseArrayDataToDictionary(Dictionary<string, Dictionary<string, string>> dictionary, string arrayData)
    {
        if (!string.IsNullOrEmpty(arrayData))
        {
            try
            {
                arrayData = "{\"dictionary\":" + arrayData + "}";
                ContainerDataCollection dataCollection = new ContainerDataCollection();
                JsonConvert.PopulateObject(arrayData, dataCollection); // provide the object you need to contain the serialized messages
                for (int i = 0; i < dataCollection.dictionary.Length; i++)
                {
                    Dictionary<string, string> list = dataCollection.dictionary[i];
                    // Row 0 is the header: each of its keys, "Key" included, gets a fresh empty
                    // inner dictionary, replacing any earlier one with that name.
                    if (i == 0)
                    {
                        foreach (string key in list.Keys)
                        {
                            dictionary[key] = new Dictionary<string, string>();
                        }
                    }
                    else
                    {
                        foreach (string key in list.Keys)
                        {
                            // A row with no "Key", or a column not in row 0, is skipped.
                            if (key != "Key" && list.ContainsKey("Key") && dictionary.ContainsKey(key))
                            {
                                dictionary[key][list["Key"]] = list[key];
                            }
                        }
                    }
                }
            }
            catch
            {
                Debug.Log("Data error: could not parse retrieved data as json.");
            }
        }
        else
        {
            Debug.Log("Null string data");
        }
    }

    public static void getDataFromSpreadsheet(
        MonoBehaviour monoBehaviour,
        int indexString,
        string worksheetName,
        string spreadsheetId,
        string spreadsheetPass,
        Action<GetDataResult> endAction)
    {
        GetDataResult result = new GetDataResult();
        // Each value is percent-escaped so a sheet name with spaces or & cannot break the query
        // string.
        string connectionString = webServiceUrl + "?ssid=" + Uri.EscapeDataString(spreadsheetId) + "&sheet=" + Uri.EscapeDataString(worksheetName) + "&pass=" + Uri.EscapeDataString(spreadsheetPass) + "&action=GetData";
        
        // Coroutines need play mode, so only then does the request run through loadDataFromWWW.
        if (Application.isPlaying)
        {
            // The coroutine runs on monoBehaviour, so deactivating or destroying its game object
            // stops the request and endAction is not called.
            monoBehaviour.StartCoroutine(loadDataFromWWW(indexString, connectionString, result, endAction));
        }
        else
        {
            loadDataFromWWWonEditor(monoBehaviour, indexString, connectionString, result, endAction);
        }
    }

    private static void loadDataFromWWWonEditor(
        MonoBehaviour monoBehaviour,
        int indexString,
        string connectionString,
        GetDataResult result,
        Action<GetDataResult> endAction)
    {
    }

    private static IEnumerator loadDataFromWWW(
        int indexString,
        string connectionString,
        GetDataResult result,
        Action<GetDataResult> endAction)
    {
        float elapsedTime = 0f;
        
        WWW www = new WWW(connectionString);
        // Queued so onEndLoad can wait for it; a successful request stays in the queue until
        // onEndLoad removes it.
        loadQueue.Add(www);
        
        while (!www.isDone)
        {
            elapsedTime += Time.unscaledDeltaTime;
            // The wait time is counted in unscaled time, so a paused game still times out; the
            // request leaves the queue, so onEndLoad does not wait for it, but is not disposed.
            if (elapsedTime >= maxWaitTime)
            {
                Debug.Log("Max wait time reached, connection aborted.");
                result.status = GetDataResult.EndStatus.ERROR;
                loadQueue.Remove(www);
                break;
            }
            yield return null;
        }
        
        // Also runs after a timeout; the request is then unfinished, so checkLoadedWWW marks it an
        // error again and the fallback below supplies the text.
        if (checkLoadedWWW(result, www, elapsedTime))
        {
            // A success caches the response at indexString. On failure the cached list is used, if
            // it holds indexString, and the LocalDataManager strings otherwise.
            Utils.AddAt(DataManager.Instance.persistentObject.localDataStrings, indexString, result.responseString);
        }
        else if (DataManager.Instance.persistentObject.localDataStrings != null && DataManager.Instance.persistentObject.localDataStrings.Count > indexString)
        {
            result.responseString = DataManager.Instance.persistentObject.localDataStrings[indexString];
        }
        else
        {
            // E.g. indexString 2 with a cached list of 2 entries reaches here and reads
            // LocalDataManager's entry 2.
            result.responseString = LocalDataManager.Instance.localDataStrings[indexString];
        }
        
        // Called on success and on error; with ERROR, responseString still holds cached or local
        // text, so callers can parse it either way.
        endAction(result);
    }

    public static void onEndLoadData(MonoBehaviour monoBehaviour, Action<GetDataResult> endAction)
    {
        if (Application.isPlaying)
        {
            monoBehaviour.StartCoroutine(onEndLoad(endAction));
        }
        else
        {
            onEndLoadEditor(endAction);
        }
    }

    private static void onEndLoadEditor(Action<GetDataResult> endAction)
    {
    }

    /// <summary>
    /// Polls loadQueue once per frame until it is empty. With an empty queue it waits one frame and
    /// reports a default result, whose status is SUCCESS and whose responseString is empty.
    /// </summary>
    private static IEnumerator onEndLoad(Action<GetDataResult> endAction)
    {
        GetDataResult result = new GetDataResult();
        bool isLoading = true;
        while (isLoading)
        {
            isLoading = false;
            // Scans from the end so RemoveAt does not shift entries still to be visited; any
            // request still running stops the pass and waits a frame.
            for (int i = loadQueue.Count - 1; i >= 0; i--)
            {
                if (!loadQueue[i].isDone)
                {
                    isLoading = true;
                    break;
                }
                else if (!checkLoadedWWW(result, loadQueue[i], 0f))
                {
                    loadQueue.RemoveAt(i);
                    // After removing a failed request the scan restarts on the next frame.
                    isLoading = true;
                    break;
                }
                // Successful requests are removed and the scan goes on; result is shared, so after
                // a full pass it holds the last request checked, the lowest remaining index.
                loadQueue.RemoveAt(i);
            }
            yield return null;
        }
        
        // If a failure empties the queue, the next pass checks nothing and result keeps ERROR;
        // otherwise later successes overwrite it with SUCCESS.
        endAction(result);
    }
}
