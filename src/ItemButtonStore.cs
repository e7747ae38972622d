/*
 * Fills a store button's price labels and icon; a null or empty text leaves that label unchanged,
 * while the icon index is always set.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemButtonStore : BaseUIButtonScript
{
    public Text currencyLabel;
    public Text localPriceLabel;
    public ImageArray icon;

    public void setButton(string currency, string localPrice, int iconIndex)
    {
        if (string.IsNullOrEmpty(currency) == false)
        {
            currencyLabel.text = currency;
        }
        
        if (string.IsNullOrEmpty(localPrice) == false)
        {
            localPriceLabel.text = localPrice;
        }

        icon.index = iconIndex;
    }
}
