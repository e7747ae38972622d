using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's analytics front: each event and transaction goes to SeltetorGoogleAnalytics.
/// </summary>
public class AnalyticsManager : CustomUnitySingletonPersistent<AnalyticsManager>
{
	/// <summary>
	/// One event hit per entry: the event name is the category, the key the action and the value
	/// the label (an int value is the event value too).
	/// </summary>
	public void SendEventHit(string eventName, Dictionary<string, object> data)
	{
		foreach(KeyValuePair<string, object> entry in data)
		{
			SeltetorGoogleAnalytics.Instance.sendEventHit(eventName, entry.Key, entry.Value.ToString(), entry.Value is int ? (int)entry.Value : -1);
		}
	}

	public void levelEvent(string name)
	{
		SendEventHit(name, new Dictionary<string, object>() {
			{"Pack", DataManager.Instance.currentPack},
			{"Level", DataManager.Instance.currentLevel}
		});
	}

	public void levelEvent(string name, int value)
	{
		SendEventHit(name, new Dictionary<string, object>() {
			{"Pack", DataManager.Instance.currentPack},
			{"Level", DataManager.Instance.currentLevel},
			{"Value", value}
		});
	}

	/// <summary>
	/// The receipt (iPhone) or signature (Android) is the transaction id, else the product id.
	/// </summary>
	public void Transaction(string productId, decimal amount, string currency, string receipt, string signature)
	{
		SeltetorGoogleAnalytics.Instance.sendTransactionHit(receipt ?? signature ?? productId, productId, (double)amount, 0, 0, currency);
	}
}
