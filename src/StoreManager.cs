/*
 * Runs in-app purchases of diamond packs and credits the player when a purchase succeeds.
 * CustomStart subscribes a logging handler and initialises the purchase manager. buyDiamondPack
 * builds the product id, reports a click to analytics, attaches a result handler that removes
 * itself, and then starts the purchase. On success it reports the price, adds diamonds and turns
 * off ads. In both outcomes it tells the UserInterface to complete the transaction.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StoreManager : PersistentLocalSingleton<StoreManager> {

	#region callbacks
	#region buy
	static Action<UM_BillingConnectionResult> OnBillingConnectFinishedActionStatic;
	#endregion
	#endregion

	protected  override void CustomStart () {
		// Subscribed before Init so the connection result reported during initialisation gets
		// logged.
		UM_InAppPurchaseManager.OnBillingConnectFinishedAction += (UM_BillingConnectionResult result) => {
			print("StoreManager init: " + result.isSuccess);
		};
		UM_InAppPurchaseManager.Instance.Init ();
	}

	// in-app purchase
	public void buyDiamondPack (int index, int value) {
		// The product id is diamondsPacksName with the index appended, so index 3 gives that name
		// followed by "3".
		string productId = LocalDataManager.Instance.localData.storeSettings.diamondsPacksName+index;
		Debug.Log ("On Purchase " + productId);

		// analytics purchase click 
		AnalyticsManager.Instance.SendEventHit ("PurchaseClick", new Dictionary<string, object>() {
			{"Type", "diamond"},
			{"ProductId", productId},
			{"Index", "_"+index},
			{"Value", value}
		});

		// Declared as null first so the lambda can refer to itself and unsubscribe on its first
		// call, leaving later purchases to their own handlers.
		Action<UM_PurchaseResult> OnPurchaseFlowFinishedAction = null;
		UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += OnPurchaseFlowFinishedAction = (UM_PurchaseResult result) => {
			UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction -= OnPurchaseFlowFinishedAction;
			if(result.isSuccess) {
				Debug.Log("Product " + result.product.id + " purchase Success");
				UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction -= OnPurchaseFlowFinishedAction;

				// purchase with its actual price
				if (result.product != null && !String.IsNullOrEmpty (result.product.ActualPrice)){
					// Only iPhone supplies a receipt and only Android a signature; on any other
					// platform both stay null.
					string hashCode = Application.platform == RuntimePlatform.IPhonePlayer ?  result.IOS_PurchaseInfo.Receipt : null; 
					string signature = Application.platform == RuntimePlatform.Android ? result.Google_PurchaseInfo.signature : null;

					// purchase checkout event
					AnalyticsManager.Instance.SendEventHit ("PurchaseClick", new Dictionary<string, object>() {
						{"Type", "diamond"},
						{"ProductId", productId},
						{"Index", "_"+index},
						{"Value", value},
						{"ActualPrice", result.product.ActualPrice},
						{"LocalizedPrice", result.product.LocalizedPrice},
						{"CurrencyCode", result.product.CurrencyCode}
					});

					// Analytics custom metrics : ACTUAL PRICE
					AnalyticsManager.Instance.Transaction ("OnPurchase", decimal.Parse(result.product.ActualPrice), result.product.CurrencyCode, hashCode, signature);
				}

				// when purchase is complete
				DataManager.Instance.persistentObject.diamonds+=value;
				DataManager.Instance.onPurchase();
				DataManager.Instance.persistentObject.isShowingAds=false;
			}
			else {
				Debug.Log("Product " + result.product.id + " purchase Failed");
			}
			// Runs for success and failure alike, so the interface always closes the transaction
			// with its outcome.
			UserInterface.Instance.completeTransaction(result.isSuccess);
		};
		UM_InAppPurchaseManager.Instance.Purchase(productId);
	}
}
