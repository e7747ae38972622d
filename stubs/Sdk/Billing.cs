// Stands in for the in-app billing plug-in (UM_InAppPurchaseManager and its result and product types), as
// StoreManager and StorePanel call it. It answers unpaid: Init connects, a purchase fails and no product has a
// store price; only a test's own SetNextPurchaseSucceeds call makes the next purchase succeed.
using System;
using UnityEngine;

public class UM_BillingConnectionResult
{
	public bool isSuccess;
}

public class UM_InAppProduct
{
	public string id;
	public string ActualPrice;
	public string LocalizedPrice;
	public string CurrencyCode;
}

public class UM_IOSPurchaseInfo
{
	public string Receipt;
}

public class UM_GooglePurchaseInfo
{
	public string signature;
}

public class UM_PurchaseResult
{
	public bool isSuccess;
	public UM_InAppProduct product;
	public UM_IOSPurchaseInfo IOS_PurchaseInfo = new UM_IOSPurchaseInfo();
	public UM_GooglePurchaseInfo Google_PurchaseInfo = new UM_GooglePurchaseInfo();
}

public class UM_InAppPurchaseManager : SA_Singleton<UM_InAppPurchaseManager>
{
	public static event Action<UM_BillingConnectionResult> OnBillingConnectFinishedAction;
	public static event Action<UM_PurchaseResult> OnPurchaseFlowFinishedAction;

	/// <summary>The paid answer a test asked for, used by the next purchase only; null: unpaid.</summary>
	private static UM_PurchaseResult nextPaid;

	/// <summary>Test hook (the tests' assembly alone sees it): the next purchase succeeds with this price, currency and receipt.</summary>
	internal static void SetNextPurchaseSucceeds(string actualPrice, string currencyCode, string receipt)
	{
		nextPaid = new UM_PurchaseResult { isSuccess = true };
		nextPaid.product = new UM_InAppProduct { ActualPrice = actualPrice, LocalizedPrice = actualPrice + " " + currencyCode, CurrencyCode = currencyCode };
		nextPaid.IOS_PurchaseInfo.Receipt = receipt;
		nextPaid.Google_PurchaseInfo.signature = receipt;
	}

	public void Init()
	{
		Engine.Print("[Billing] connected");
		if (OnBillingConnectFinishedAction != null) OnBillingConnectFinishedAction(new UM_BillingConnectionResult { isSuccess = true });
	}

	public void Purchase(string productId)
	{
		UM_PurchaseResult result = nextPaid ?? new UM_PurchaseResult { product = new UM_InAppProduct() };
		nextPaid = null;
		result.product.id = productId;
		Engine.Print("[Billing] purchase " + productId + ": " + (result.isSuccess ? "paid " + result.product.LocalizedPrice : "not paid"));
		if (OnPurchaseFlowFinishedAction != null) OnPurchaseFlowFinishedAction(result);
	}

	/// <summary>No product has a store price here, so the store shows its own fallback prices.</summary>
	public UM_InAppProduct GetProductById(string productId)
	{
		return null;
	}

	public void RestorePurchases()
	{
		Engine.Print("[Billing] restore purchases: nothing to restore");
	}

	internal static void ResetState()
	{
		OnBillingConnectFinishedAction = null;
		OnPurchaseFlowFinishedAction = null;
		nextPaid = null;
	}
}
