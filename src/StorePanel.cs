/*
 * Builds a store panel of diamond buttons once local data is loaded. Row zero offers a free
 * video-ad reward, and each later row sells one configured diamond pack. Start requests the local
 * data, and initialize runs as its callback to size the table, label each button and wire clicks
 * to clickDiamondButton. Update then keeps the free row's icon in step with video availability
 * every frame and may hide the remove-ads label. A click either plays a rewarded video that adds
 * diamonds or hands the matching pack to the store manager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class StorePanel : MonoBehaviour
{
    public UIDynamicTable buttonsDiamondsTable;
 
    public GameObject removeAdsLabel;

    #region PriceMapping

    /// <summary>
    /// Fallback prices chosen by a pack's skuIndex when the store has no live price; skuIndex must
    /// stay within these eight entries.
    /// </summary>
    public static readonly float[] priceValues = { 0.99F, 4.99F, 9.99F, 24.99F, 24.99F, 24.99F, 24.99F, 24.99F };

    #endregion

    void Start()
    {
        LocalDataManager.Instance.getLocalData(initialize);
    }
    private void initialize()
    {
        // One extra row for the free video button, so three packs give four buttons.
        buttonsDiamondsTable.number = LocalDataManager.Instance.localData.storeSettings.diamondPacks.Length + 1;
        buttonsDiamondsTable.refresh();

        for (int i = 0; i < buttonsDiamondsTable.elementsList.Count; i++)
        {
            if (i == 0)
            {
                buttonsDiamondsTable.elementsList[0].GetComponent<ItemButtonStore>().setButton(LocalDataManager.Instance.localData.storeSettings.videoAdsRewardDiamonds +
                                                                                               "x", "FREE", 0);
            }
            else
            {
                // Button i shows pack i-1, so button 1 looks up the product named
                // diamondsPacksName followed by 0.
                UM_InAppProduct lProduct = UM_InAppPurchaseManager.Instance.GetProductById(LocalDataManager.Instance.localData.storeSettings.diamondsPacksName + (i - 1));
                string price = "";
                if ((lProduct != null) && (!string.IsNullOrEmpty(lProduct.ActualPrice)))
                {
                    price = lProduct.LocalizedPrice;
                }
                else
                {
                    price = priceValues[LocalDataManager.Instance.localData.storeSettings.diamondPacks[i - 1].skuIndex] + " $";
                }

                buttonsDiamondsTable.elementsList[i].GetComponent<ItemButtonStore>().setButton(LocalDataManager.Instance.localData.storeSettings.diamondPacks[i - 1].value +
                                                                                               "x", price, i);
            }
            // Copy the loop counter so each listener keeps its own index instead of the value i
            // has after the loop ends.
            var pLocalI = i;
            buttonsDiamondsTable.elementsList[i].GetComponent<Button>().onClick.AddListener(() => clickDiamondButton(pLocalI));
        }
    }

    void Update()
    {
        buttonsDiamondsTable.elementsList[0].GetComponent<ItemButtonStore>().icon.index = GlobalAdManager.Instance.hasVideo() ? 1 : 0;
        if (DataManager.Instance.persistentObject.analyticsUserType)
        {
            removeAdsLabel.SetActive(false);
        }
    }

    public void clickDiamondButton(int index)
    {
        if (index == 0)
        {
            GlobalAdManager.Instance.showVideoAds(() =>
            {
                print("Receive reward!");
                DataManager.Instance.persistentObject.diamonds += LocalDataManager.Instance.localData.storeSettings.videoAdsRewardDiamonds;
            }, "get_reward");
        }
        else
        {
            // Button index minus one gives the same pack index used when the button was labelled
            // in initialize.
            StoreManager.Instance.buyDiamondPack(index - 1,
                LocalDataManager.Instance.localData.storeSettings.diamondPacks[index - 1].value);
        }
    }

    public void resetTransactions()
    {
        UM_InAppPurchaseManager.Instance.RestorePurchases();
    }
}
